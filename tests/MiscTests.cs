/*
 * Covers pieces outside combat: sound playback with and without the mod's sound bank, the mastery
 * achievement's grant rules, the timing of the example base skill states, and network
 * serialization of several skill states. The sound test reads both the load-time log and the
 * per-test log from Game. It finishes by deleting the bank file it wrote and resetting the private
 * bankLoaded flag by reflection, so that later tests run without a bank. The serialization test
 * writes each running state, reads the bytes into a fresh instance and compares the results.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using EntityStates;
using HornetMod.Modules.BaseStates;
using HornetMod.Survivors.Hornet;
using HornetMod.Survivors.Hornet.Achievements;
using HornetMod.Survivors.Hornet.SkillStates;
using R2API;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace HornetMod.Tests
{
    public class MiscTests : Game
    {
        [Fact]
        public void WithNoBankEachEventPlaysItsFallbackAndWithTheBankItsOwn()
        {
            // Each sound event is paired with the vanilla event expected when no bank is loaded.
            // Attack has none, so it plays nothing without the bank.
            var fallbacks = new[] { (HornetSounds.NeedleSwing, "Play_merc_sword_swing"), (HornetSounds.NeedleHit, "Play_merc_sword_impact"), (HornetSounds.Dash, "Play_huntress_shift_mini_blink"),
                (HornetSounds.SilkSpear, "Play_huntress_R_snipe_shoot"), (HornetSounds.ThreadStorm, "Play_merc_m2_uppercut"), (HornetSounds.Parry, "Play_item_proc_bear"),
                (HornetSounds.ParryClash, "Play_merc_R_slicingBlades_flight"), (HornetSounds.RuneRage, "Play_mage_R_lightningBlast"), (HornetSounds.PaleNails, "Play_lunar_wisp_attack2_launch"),
                (HornetSounds.Harpoon, "Play_loader_m1_shoot"), (HornetSounds.Bind, "Play_item_proc_TPhealingNova"), (HornetSounds.Attack, null) };
            // Loading without a bank logged this warning; it is found in loadLog because log is
            // cleared before each test.
            Assert.Contains(loadLog, l => l.StartsWith("[Warning:HornetMod]") && l.EndsWith("not found; using vanilla fallback sounds"));
            foreach (var (soundEvent, fallback) in fallbacks) HornetSounds.Play(soundEvent, null);
            // The test's own log then holds exactly one Sound line per event that has a fallback,
            // in the same order.
            Assert.Equal(fallbacks.Where(f => f.Item2 != null).Select(f => "Sound " + f.Item2), log);

            // The bank is looked for in a SoundBanks folder beside the plug-in's own file.
            var bank = Path.Combine(Path.GetDirectoryName(HornetPlugin.instance.Info.Location), "SoundBanks", HornetSounds.BankFileName);
            Directory.CreateDirectory(Path.GetDirectoryName(bank));
            // These arbitrary bytes are only checked to reach SoundAPI unchanged.
            File.WriteAllBytes(bank, new byte[] { 1, 2, 3 });
            try
            {
                // Init now finds the file and loads it, after which Attack plays its own event.
                HornetSounds.Init();
                HornetSounds.PlayAttackSpeed(HornetSounds.Attack, null, 1f);
                Assert.Equal(new byte[] { 1, 2, 3 }, SoundAPI.SoundBanks.banks.Last());
                Assert.Equal("Sound Play_Hornet_Attack", log.Last());
            }
            finally
            {
                File.Delete(bank);
                // Runs even if an assert fails; otherwise the flag would stay set and later tests
                // would see a loaded bank.
                typeof(HornetSounds).GetField("bankLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            }
        }

        [Fact]
        public void MasteryIsGrantedForAWinOrObliterationAsHornetOnMonsoon()
        {
            var hornet = SpawnHornet();
            var other = SpawnEnemy(Vector3.zero);
            // As Hornet on Hard (Monsoon), both a main ending and an obliteration grant mastery.
            // Normal difficulty, another body, or a standard loss do not.
            foreach (var (body, difficulty, ending, granted) in new[] {
                (hornet, DifficultyIndex.Hard, RoR2Content.GameEndings.MainEnding, true), (hornet, DifficultyIndex.Hard, RoR2Content.GameEndings.ObliterationEnding, true),
                (hornet, DifficultyIndex.Normal, RoR2Content.GameEndings.MainEnding, false), (other, DifficultyIndex.Hard, RoR2Content.GameEndings.MainEnding, false),
                (hornet, DifficultyIndex.Hard, RoR2Content.GameEndings.StandardLoss, false) })
            {
                // Each case uses a fresh user and a fresh achievement, installed before the run
                // ends and uninstalled before the profile is checked.
                var user = new LocalUser { cachedBody = body };
                var achievement = new HornetMasteryAchievement { localUser = user };
                achievement.OnInstall();
                new Run { selectedDifficulty = difficulty }.EndGame(ending);
                achievement.OnUninstall();
                Assert.Equal(granted, user.userProfile.HasUnlockable(HornetUnlockables.masterySkinUnlockableDef));
            }
        }

        /// <summary>
        /// Records the fixedAge at the first cast enter and exit; ??= keeps the first value if a
        /// hook is called again.
        /// </summary>
        private class Timed : ExampleTimedSkillState
        {
            public float? enter, exit;
            protected override void OnCastEnter() => enter ??= fixedAge;
            protected override void OnCastExit() => exit ??= fixedAge;
        }

        private class Delayed : ExampleDelayedSkillState
        {
            public float? exit;
            protected override void OnCastExit() => exit ??= fixedAge;
        }

        [Fact]
        public void TheTimedStateCastsBetweenItsFractionsAndEndsAtItsDuration()
        {
            var hornet = SpawnHornet();
            // Attack speed is raised from the default so that the state's timing is checked at a
            // scaled speed.
            hornet.baseAttackSpeed = 1.5f;
            var weapon = Machine(hornet, "Weapon");
            var timed = new Timed();
            weapon.SetNextState(timed);
            Step(49);
            // After 49 steps the state is still running, and three steps later the machine has
            // returned to Idle.
            Assert.Same(timed, weapon.state);
            Step(3);
            Assert.IsType<Idle>(weapon.state);
            // Cast enter lands at about 0.2 seconds and cast exit at about 0.9 seconds of the
            // state's age.
            Assert.InRange(timed.enter.Value, 0.2f, 0.22f);
            Assert.InRange(timed.exit.Value, 0.9f, 0.92f);

            var delayed = new Delayed();
            weapon.SetNextState(delayed);
            Step(53);
            // The delayed state's cast exits at about 1 second of age.
            Assert.InRange(delayed.exit.Value, 1f, 1.02f);
        }

        /// <summary>
        /// Serializes a state into bytes so that two states can be compared.
        /// </summary>
        private static byte[] Write(EntityState state)
        {
            var writer = new NetworkWriter();
            state.OnSerialize(writer);
            return writer.ToArray();
        }

        [Fact]
        public void StatesComeThroughSerializationUnchanged()
        {
            var hornet = SpawnHornet();
            // A wall 20 metres straight ahead lies in the path of the forward-aimed harpoon dash.
            Wall(new Vector3(0f, 0f, 20f), new Vector3(5f, 5f, 1f));
            hornet.characterMotor.isGrounded = false;
            var slash = new HunterSlash();
            // Selects the third swing, which is checked after the round trip.
            slash.SetStep(2);
            foreach (var state in new EntityState[] { slash, new SilkDash(), new HarpoonDash(), new CrossStitchCounter { SilkBonus = 1.3f } })
            {
                // The other states get a tilted aim, so there is a nonzero direction for them to
                // write.
                hornet.inputBank.aimDirection = state is HarpoonDash ? Vector3.forward : new Vector3(0f, 0.6f, 0.8f);
                Machine(hornet, "Weapon").SetNextState(state);
                Step();
                // A blank instance of the same type, filled only from the original's bytes.
                var fresh = (EntityState)System.Activator.CreateInstance(state.GetType());
                fresh.OnDeserialize(new NetworkReader(Write(state)));
                Assert.Equal(Write(state), Write(fresh));
                // The restored state's bytes must equal the original's, and must not be all zeros,
                // so an empty write cannot pass.
                Assert.Contains(Write(state), b => b != 0);
                if (fresh is NeedleSlash needle) Assert.Equal(2, needle.swingIndex);
                if (fresh is CrossStitchCounter counter) Assert.Equal(1.3f, counter.SilkBonus);
            }
        }
    }
}
