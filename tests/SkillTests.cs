/*
 * Exercises the Hornet survivor's skills end to end by spawning her and enemies in a scene,
 * pressing or holding skill slots, stepping the simulation and asserting on entity states,
 * velocities, positions, silk and the values `Lost` reports. Each test sets silk before a silk
 * skill because those skills check the spool when pressed. Several tests assert exact values, such
 * as 16.8 per storm pulse, 54 per nail and 40 healed by Bind, so a change to skill coefficients or
 * timings has to be carried into these numbers.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using EntityStates;
using HornetMod.Survivors.Hornet;
using HornetMod.Survivors.Hornet.SkillStates;
using RoR2;
using RoR2.Projectile;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace HornetMod.Tests
{
    public class SkillTests : Game
    {
        [Fact]
        public void SilkSkillsAreReadyOnlyWithFourSilkAndSpendFour()
        {
            // Every silk skill gets the same two-phase check. With 3 silk the press leaves the
            // weapon machine `Idle`. With 5 silk it enters the skill's state and leaves 1, so each
            // skill costs exactly 4 (5 − 4 = 1). The body is destroyed at the end of each pass so
            // the next skill starts on a fresh Hornet.
            foreach (var (slot, skill, state) in new[] {
                (SkillSlot.Secondary, "HornetSilkSpear", typeof(SilkSpear)), (SkillSlot.Secondary, "HornetThreadStorm", typeof(ThreadStorm)),
                (SkillSlot.Special, "HornetCrossStitch", typeof(CrossStitch)), (SkillSlot.Special, "HornetRuneRage", typeof(RuneRage)), (SkillSlot.Special, "HornetPaleNails", typeof(PaleNails)) })
            {
                var hornet = slot == SkillSlot.Secondary ? SpawnHornet(secondary: skill) : SpawnHornet(special: skill);
                var weapon = Machine(hornet, "Weapon");
                SetSilk(hornet, 3);
                Press(hornet, slot);
                Step();
                Assert.IsType<Idle>(weapon.state);
                SetSilk(hornet, 5);
                Press(hornet, slot);
                Step();
                Assert.IsType(state, weapon.state);
                Assert.Equal(1, Silk(hornet));
                Object.Destroy(hornet.gameObject);
            }
        }

        [Fact]
        public void SilkSpearPiercesEveryEnemyAlongTheAimWithinRange()
        {
            var hornet = SpawnHornet(secondary: "HornetSilkSpear");
            // The enemies are laid out along +z. `near` (z 10) and `aside` (1 m off the line at z
            // 30) must each lose 72. `far` at z 40 is out of range and `beside`, 3 m off the line,
            // is too wide, so both must stay at 0.
            var near = SpawnEnemy(new Vector3(0f, 0f, 10f));
            var aside = SpawnEnemy(new Vector3(1f, 0f, 30f));
            var far = SpawnEnemy(new Vector3(0f, 0f, 40f));
            var beside = SpawnEnemy(new Vector3(3f, 0f, 10f));
            SetSilk(hornet, 4);
            Press(hornet, SkillSlot.Secondary);
            Step(30);
            Assert.Equal(new[] { 72f, 72f, 0f, 0f }, new[] { near, aside, far, beside }.Select(Lost));
        }

        [Fact]
        public void ThreadStormPulsesAroundHerAndHoldingExtendsIt()
        {
            // The storm is run twice: released after one step it must last 1.2 s, and held it must
            // last 2 s. Duration is `steps` × `Time.fixedDeltaTime`, with up to 0.05 s of slack.
            foreach (var (held, lasts) in new[] { (false, 1.2f), (true, 2f) })
            {
                var hornet = SpawnHornet(secondary: "HornetThreadStorm");
                var inside = SpawnEnemy(new Vector3(7f, 0f, 0f));
                var outside = SpawnEnemy(new Vector3(0f, 0f, 9f));
                var weapon = Machine(hornet, "Weapon");
                SetSilk(hornet, 4);
                Hold(hornet, SkillSlot.Secondary, true);
                Step();
                Hold(hornet, SkillSlot.Secondary, held);
                int steps = 0, lastTick = 0;
                float lost = 0f;
                // `steps < 2` keeps the loop going before the weapon has switched into
                // `ThreadStorm`. The 200-step cap stops the loop if the state never ends.
                for (; steps < 200 && (weapon.state is ThreadStorm || steps < 2); steps++)
                {
                    Step();
                    // Only the steps where `inside` (7 m away) newly loses health are checked.
                    // Each such pulse must add exactly 16.8 and come 10 steps after the previous
                    // one, while `outside` at 9 m must never lose any.
                    if (Lost(inside) == lost) continue;
                    Assert.Equal(16.8f, Lost(inside) - lost, 3);
                    Assert.True(lastTick == 0 || steps - lastTick == 10);
                    (lost, lastTick) = (Lost(inside), steps);
                }
                Assert.InRange(steps * Time.fixedDeltaTime, lasts, lasts + 0.05f);
                Assert.Equal(0f, Lost(outside));
                Hold(hornet, SkillSlot.Secondary, false);
                Object.Destroy(hornet.gameObject);
            }
        }

        [Fact]
        public void SilkDashFollowsTheGroundInputOrTheAimInTheAirWithNoCooldown()
        {
            var hornet = SpawnHornet();
            // On the ground the vertical part of the move input is dropped: (1, 0.5, 0) becomes a
            // dash of (48, 0, 0). The body must be back in `GenericCharacterMain` 11 steps later.
            hornet.inputBank.moveVector = new Vector3(1f, 0.5f, 0f);
            Press(hornet, SkillSlot.Utility);
            Step();
            Assert.IsType<SilkDash>(Machine(hornet, "Body").state);
            Assert.Equal(new Vector3(48f, 0f, 0f), hornet.characterMotor.velocity);
            Step(11);
            Assert.IsType<GenericCharacterMain>(Machine(hornet, "Body").state);

            hornet.inputBank.moveVector = Vector3.zero;
            // In the air the dash follows the aim instead: unit aim (0, 0.6, 0.8) × 48 gives (0,
            // 28.8, 38.4). This press comes right after the first dash, so the skill has no
            // cooldown.
            hornet.characterMotor.isGrounded = false;
            hornet.inputBank.aimDirection = new Vector3(0f, 0.6f, 0.8f);
            Press(hornet, SkillSlot.Utility);
            Step();
            Assert.Equal(new Vector3(0f, 28.8f, 38.4f), hornet.characterMotor.velocity);
        }

        [Fact]
        public void ClawlineFliesToTheWallAndStrikesOrEndsWithNothingInReach()
        {
            var hornet = SpawnHornet(utility: "HornetClawline");
            // The wall is centred at z 30.5 and is 1 m thick, so its near face is at z 30. Hornet
            // must end within 1.4 m of z 28.5, launch at speed 70, deal 36 to the enemy beside the
            // wall, and have her utility on cooldown until the next 150 steps pass.
            Wall(new Vector3(0f, 0f, 30.5f), new Vector3(20f, 20f, 1f));
            var enemy = SpawnEnemy(new Vector3(2f, 0f, 28f));
            Press(hornet, SkillSlot.Utility);
            Step();
            Assert.Equal(70f, hornet.characterMotor.velocity.magnitude, 3);
            Step(30);
            Assert.InRange(hornet.transform.position.z, 28.5f - 1.4f, 28.5f + 1.4f);
            Assert.Equal(36f, Lost(enemy), 3);
            Assert.False(hornet.skillLocator.utility.IsReady());
            Step(150);
            Assert.True(hornet.skillLocator.utility.IsReady());

            // the wall is out of the 45 m reach
            hornet.transform.position = new Vector3(0f, 0f, -20f);
            // From z −20 the wall face is 50 m away, beyond reach. The dash stays in `HarpoonDash`
            // for 7 steps, then ends within 2 more steps without moving her.
            Press(hornet, SkillSlot.Utility);
            Step(7);
            Assert.IsType<HarpoonDash>(Machine(hornet, "Body").state);
            Step(2);
            Assert.IsType<GenericCharacterMain>(Machine(hornet, "Body").state);
            Assert.Equal(-20f, hornet.transform.position.z);
        }

        [Fact]
        public void CrossStitchParriesAHitAndCountersWithTwoStunningCuts()
        {
            var hornet = SpawnHornet(special: "HornetCrossStitch");
            var enemy = SpawnEnemy(new Vector3(0f, 0.5f, 8f));
            var stuns = 0;
            // Counts damage events carrying `Stun1s`. The handler is attached to a static event,
            // so it is removed again before the assertions.
            Action<DamageReport> count = report => stuns += (report.damageInfo.damageType.damageType & DamageType.Stun1s) != 0 ? 1 : 0;
            GlobalEventManager.onServerDamageDealt += count;
            SetSilk(hornet, 4);
            Press(hornet, SkillSlot.Special);
            Step();
            // A hit during the stance must cost Hornet nothing and move the weapon into
            // `CrossStitchCounter`. A second hit during the counter is also absorbed. The counter
            // must deal 108 in total through exactly 2 stunning hits.
            Hit(hornet, 30f, enemy.gameObject);
            Assert.Equal(0f, Lost(hornet));
            Step(2);
            Assert.IsType<CrossStitchCounter>(Machine(hornet, "Weapon").state);
            Hit(hornet, 30f, enemy.gameObject);
            Step(20);
            GlobalEventManager.onServerDamageDealt -= count;
            Assert.Equal((0f, 108f, 2), (Lost(hornet), Lost(enemy), stuns));

            // damage over time goes through, and with no hit the stance ends after half a second
            SetSilk(hornet, 4);
            // The 100 steps let the special come off cooldown before the second stance starts.
            Step(100);
            Press(hornet, SkillSlot.Special);
            Step();
            // A `DoT` hit is not parried, so all 10 points go through. With no parry the stance
            // holds for 23 steps and is `Idle` by step 26.
            Hit(hornet, 10f, enemy.gameObject, DamageType.DoT);
            Assert.Equal(10f, Lost(hornet));
            Step(22);
            Assert.IsType<CrossStitch>(Machine(hornet, "Weapon").state);
            Step(3);
            Assert.IsType<Idle>(Machine(hornet, "Weapon").state);
        }

        [Fact]
        public void RuneRageSetsThreeWavesOfFourBlastsOnTheFloorAroundHer()
        {
            // The fixed random seed makes blast placement repeatable from run to run. The 1 m slab
            // centred at y −0.5 puts the floor's top at y 0, where every blast must land.
            UnityEngine.Random.InitState(7);
            var hornet = SpawnHornet(new Vector3(0f, 2f, 0f), special: "HornetRuneRage");
            Wall(new Vector3(0f, -0.5f, 0f), new Vector3(60f, 1f, 60f));
            // Sixteen enemies form a ring of radius 11.5, one every 22.5°, so some of them fall
            // inside the blast ring.
            var enemies = Enumerable.Range(0, 16).Select(i => SpawnEnemy(Quaternion.AngleAxis(i * 22.5f, Vector3.up) * new Vector3(0f, 0f, 11.5f))).ToArray();
            SetSilk(hornet, 4);
            Press(hornet, SkillSlot.Special);
            Step(60);
            // Blast positions are read back from logged `OmniExplosionVFXQuick` lines. There must
            // be 12 (three waves of four), each 7 to 16 m from her horizontally (with 0.01 slack),
            // and each enemy's loss must be a whole multiple of 42.
            var blasts = log.Select(l => Regex.Match(l, @"OmniExplosionVFXQuick at \((.+), (.+), (.+)\)")).Where(m => m.Success)
                .Select(m => new Vector3(Parse(m.Groups[1]), Parse(m.Groups[2]), Parse(m.Groups[3]))).ToArray();
            Assert.Equal(12, blasts.Length);
            Assert.All(blasts, b => Assert.InRange(new Vector3(b.x, 0f, b.z).magnitude, 6.99f, 16.01f));
            Assert.All(blasts, b => Assert.Equal(0f, b.y));
            Assert.Contains(enemies, e => Lost(e) > 0f);
            Assert.All(enemies, e => Assert.Equal(0f, Lost(e) % 42f, 3));
        }

        /// <summary>
        /// Invariant culture makes the logged coordinates parse with '.' as the decimal separator
        /// whatever the machine's locale.
        /// </summary>
        private static float Parse(Group group) => float.Parse(group.Value, System.Globalization.CultureInfo.InvariantCulture);

        [Fact]
        public void PaleNailsThrowsThreeOwnedNailsFifteenDegreesApart()
        {
            var hornet = SpawnHornet(special: "HornetPaleNails");
            SetSilk(hornet, 4);
            Press(hornet, SkillSlot.Special);
            Step(30);
            var nails = Object.FindObjectsOfType<ProjectileController>();
            Assert.Equal(3, nails.Length);
            Assert.All(nails, n => Assert.Same(hornet.gameObject, n.owner));
            Assert.All(nails, n => Assert.Equal(54f, n.GetComponent<ProjectileDamage>().damage, 3));
            // Each nail's yaw is atan2(x, z) in degrees, rounded to 3 places and sorted, so the
            // three nails must point at −15°, 0° and 15° whatever order they were spawned in.
            Assert.Equal(new[] { -15f, 0f, 15f }, nails.Select(n => (float)Math.Round(Math.Atan2(n.transform.forward.x, n.transform.forward.z) * 180 / Math.PI, 3)).OrderBy(a => a));
        }

        [Fact]
        public void TheShamanCrestMakesSilkSkillsHitThirtyPercentHarder()
        {
            var hornet = SpawnHornet(primary: "HornetShamanCrest", secondary: "HornetThreadStorm", special: "HornetPaleNails");
            var enemy = SpawnEnemy(new Vector3(0f, 0f, 5f));
            // With 8 silk both skills can be cast. The crest scales the storm pulse from 16.8 to
            // 16.8 × 1.3 = 21.84 and the nail from 54 to 54 × 1.3 = 70.2.
            SetSilk(hornet, 8);
            Press(hornet, SkillSlot.Secondary);
            Step();
            Assert.Equal(21.84f, Lost(enemy), 3);
            Step(100);
            Press(hornet, SkillSlot.Special);
            Step(30);
            Assert.Equal(70.2f, Object.FindObjectsOfType<ProjectileDamage>()[0].damage, 3);
        }

        [Fact]
        public void BindSpendsAFullSpoolToHealWhenAHitLeavesHerLow()
        {
            var hornet = SpawnHornet();
            var enemy = SpawnEnemy(new Vector3(0f, 0f, 5f));
            SetSilk(hornet, 9);
            // Health 50 after a 50-point hit, with silk still 9, is not low enough to trigger
            // Bind. The next 20-point hit would leave 30, but Bind spends all 9 silk and heals 40,
            // giving 70, and plays its healing sound exactly once.
            Hit(hornet, 50f, enemy.gameObject);
            Assert.Equal((50f, 9), (hornet.healthComponent.health, Silk(hornet)));
            Hit(hornet, 20f, enemy.gameObject);
            Assert.Equal((70f, 0), (hornet.healthComponent.health, Silk(hornet)));
            Step(10);
            Assert.Single(log, "Sound Play_item_proc_TPhealingNova");

            // no Bind for 8 s, and none with less than a full spool
            SetSilk(hornet, 9);
            // Within the lockout a 40-point hit leaves 30 with silk untouched. After 400 steps, 8
            // silk is not enough: 30 − 1 = 29. With 9 silk Bind fires again: 29 − 1 + 40 = 68, and
            // silk drops to 0.
            Hit(hornet, 40f, enemy.gameObject);
            Assert.Equal((30f, 9), (hornet.healthComponent.health, Silk(hornet)));
            Step(400);
            SetSilk(hornet, 8);
            Hit(hornet, 1f, enemy.gameObject);
            Assert.Equal((29f, 8), (hornet.healthComponent.health, Silk(hornet)));
            SetSilk(hornet, 9);
            Hit(hornet, 1f, enemy.gameObject);
            Assert.Equal((68f, 0), (hornet.healthComponent.health, Silk(hornet)));
        }
    }
}
