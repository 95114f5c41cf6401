/*
 * Checks the primary-skill crests end to end through the shared Game helpers. Each test spawns
 * Hornet with one crest, places a Commando enemy a short way ahead, and presses or holds primary.
 * It then advances fixed steps and reads back health lost, silk stacks, motor velocity or the
 * weapon state machine. Exact damage figures rely on SpawnHornet zeroing crit and SpawnEnemy
 * starting every target at 1000 health. Two tests skip the swing and fire hand-built
 * OverlapAttacks on Hornet's needle hitbox group to exercise the silk and leech damage types
 * directly.
 */
using System.Collections.Generic;
using System.Linq;
using HornetMod.Survivors.Hornet;
using HornetMod.Survivors.Hornet.SkillStates;
using R2API;
using RoR2;
using UnityEngine;
using Xunit;

namespace HornetMod.Tests
{
    /// <summary>
    /// Deriving from Game runs its static constructor, which loads the plug-in, before the first
    /// test, and its instance constructor, which empties the scene, before every test.
    /// </summary>
    public class CrestTests : Game
    {
        /// <summary>
        /// Taps primary once and then runs the given number of steps, 50 by default, so callers
        /// only inspect the outcome through the returned hornet and the enemy out parameter.
        /// </summary>
        private static CharacterBody Swing(string crest, Vector3 enemyAt, out CharacterBody enemy, int steps = 50)
        {
            var hornet = SpawnHornet(primary: crest);
            enemy = SpawnEnemy(enemyAt);
            Press(hornet, SkillSlot.Primary);
            Step(steps);
            return hornet;
        }

        /// <summary>
        /// Columns are crest, expected damage, silk woven and health healed. With the base damage
        /// of 12 asserted in LoadTests, Hunter's 26.4 is 2.2 times 12, and Beast's 2.88 heal is
        /// exactly a tenth of its 28.8 damage.
        /// </summary>
        [Theory]
        [InlineData("HornetHunterCrest", 26.4f, 1, 0f)]
        [InlineData("HornetReaperCrest", 40.8f, 2, 0f)]
        [InlineData("HornetWandererCrest", 18f, 1, 0f)]
        [InlineData("HornetBeastCrest", 28.8f, 1, 2.88f)]
        [InlineData("HornetWitchCrest", 31.2f, 1, 0f)]
        [InlineData("HornetArchitectCrest", 32.4f, 3, 0f)]
        [InlineData("HornetShamanCrest", 21.6f, 1, 0f)]
        public void EachCrestHitsByItsProfileAndWeavesSilk(string crest, float damage, int silk, float healed)
        {
            var hornet = SpawnHornet(primary: crest);
            if (crest == "HornetWandererCrest") hornet.baseCrit = -25f; // cancels the crest's own +25% so that damage is exact
            // Health starts below max so that a heal can show up; the last assert expects exactly
            // 50 for every crest whose healed column is 0.
            hornet.healthComponent.health = 50f;
            // Half a metre up and 1.5 metres ahead, which every crest in the data reaches.
            var enemy = SpawnEnemy(new Vector3(0f, 0.5f, 1.5f));
            Press(hornet, SkillSlot.Primary);
            Step(50);
            // Compared to three decimal places, because the damage is a float product.
            Assert.Equal(damage, Lost(enemy), 3);
            Assert.Equal(silk, Silk(hornet));
            Assert.Equal(50f + healed, hornet.healthComponent.health, 3);
        }

        [Fact]
        public void WandererAddsAQuarterToCritChance()
        {
            var hornet = SpawnHornet(primary: "HornetWandererCrest");
            // The stated 75 plus Wanderer's quarter makes 100, so every hit crits, and a crit
            // doubles the 18 Wanderer dealt in the theory to the 36 asserted below.
            hornet.baseCrit = 75f;
            var enemy = SpawnEnemy(new Vector3(0f, 0.5f, 1.5f));
            Press(hornet, SkillSlot.Primary);
            Step(30);
            Assert.Equal(36f, Lost(enemy), 3);
        }

        [Fact]
        public void OnlyTheLongBoxReachesAnEnemyFourAndAHalfMetresAway()
        {
            // At 4.5 metres Hunter's swing hits nothing, so both lost health and silk stay zero,
            // while Witch's swing reaches and deals its usual 31.2.
            var hornet = Swing("HornetHunterCrest", new Vector3(0f, 0.5f, 4.5f), out var enemy);
            Assert.Equal((0f, 0), (Lost(enemy), Silk(hornet)));

            Swing("HornetWitchCrest", new Vector3(0f, 0.5f, 4.5f), out var reached);
            Assert.Equal(31.2f, Lost(reached), 3);
        }

        [Fact]
        public void SwingsInARowStepTheComboAndAPauseRestartsIt()
        {
            var hornet = SpawnHornet(primary: "HornetHunterCrest");
            var weapon = Machine(hornet, "Weapon");
            var swings = new List<NeedleSlash>();
            Hold(hornet, SkillSlot.Primary, true);
            // With primary held the weapon machine chains swings. Each new NeedleSlash instance is
            // recorded once, and the loop stops after four swings or 60 steps. The fourth swing
            // returning to index 0 shows the combo cycles through three swings.
            for (int i = 0; i < 60 && swings.Count < 4; i++)
            {
                Step();
                if (weapon.state is NeedleSlash slash && !swings.Contains(slash)) swings.Add(slash);
            }
            Assert.Equal(new[] { 0, 1, 2, 0 }, swings.Select(s => s.swingIndex));

            // Releasing for 50 steps is the pause; the next press starts at swing 0 again rather
            // than continuing the combo.
            Hold(hornet, SkillSlot.Primary, false);
            Step(50);
            Press(hornet, SkillSlot.Primary);
            Step();
            Assert.Equal(0, ((NeedleSlash)weapon.state).swingIndex);
        }

        [Fact]
        public void AHitHoldsHerStillForThePauseThenGivesHerVelocityBack()
        {
            var hornet = SpawnHornet(primary: "HornetHunterCrest");
            var enemy = SpawnEnemy(new Vector3(0f, 0.5f, 1.5f));
            // A known sideways velocity lets the test tell a frozen motor from a restored one.
            hornet.characterMotor.velocity = new Vector3(1f, 0f, 0f);
            Hold(hornet, SkillSlot.Primary, true);
            // Steps until the first damage lands, at most 50 times, so the checks below are timed
            // from the hit.
            for (int i = 0; i < 50 && Lost(enemy) == 0f; i++) Step();
            Hold(hornet, SkillSlot.Primary, false);
            Step();
            var heldAt = hornet.transform.position;
            // One step after the hit, velocity reads zero, and the next step leaves her position
            // unchanged.
            Assert.Equal(Vector3.zero, hornet.characterMotor.velocity);
            Step();
            Assert.Equal(heldAt, hornet.transform.position);
            Step(4);
            // Four steps later the stored velocity of (1, 0, 0) is back exactly.
            Assert.Equal(new Vector3(1f, 0f, 0f), hornet.characterMotor.velocity);
        }

        [Fact]
        public void AimingDownInTheAirDivesAndPogosOffTheEnemyBelow()
        {
            // Airborne at 8 metres with jumpCount set to 2, aiming almost straight down at an
            // enemy 5 metres below and 1 metre ahead.
            var hornet = SpawnHornet(new Vector3(0f, 8f, 0f), primary: "HornetHunterCrest");
            hornet.characterMotor.isGrounded = false;
            hornet.characterMotor.jumpCount = 2;
            hornet.inputBank.aimDirection = new Vector3(0f, -1f, 0.2f).normalized;
            var enemy = SpawnEnemy(new Vector3(0f, 3f, 1f));
            Press(hornet, SkillSlot.Primary);
            Step();
            // On the first step the dive sets velocity to the aim direction times 26.
            Assert.Equal(hornet.inputBank.aimDirection * 26f, hornet.characterMotor.velocity);
            for (int i = 0; i < 20 && Lost(enemy) == 0f; i++) Step();
            Assert.Equal(28.8f, Lost(enemy), 3);
            // 28.8 is 2.4 times base damage 12. The pogo then sets upward speed to 17 and resets
            // jumpCount to 0.
            Assert.Equal(17f, hornet.characterMotor.velocity.y);
            Assert.Equal(0, hornet.characterMotor.jumpCount);

            // aiming ahead in the air is an ordinary swing
            hornet.inputBank.aimDirection = Vector3.forward;
            Step(30);
            Press(hornet, SkillSlot.Primary);
            // After a forward-aimed press, vertical speed still reads 17, so no dive was applied.
            Assert.Equal(17f, hornet.characterMotor.velocity.y);
        }

        [Fact]
        public void SilkIsCappedAtNineAndDoubleSilkWinsOverSingle()
        {
            var hornet = SpawnHornet(primary: "HornetReaperCrest");
            // Starts one below the cap; Reaper's hit weaves two, which would make ten, and the cap
            // holds it at nine.
            SetSilk(hornet, 8);
            var enemy = SpawnEnemy(new Vector3(0f, 0.5f, 1.5f));
            Press(hornet, SkillSlot.Primary);
            Step(50);
            Assert.Equal(9, Silk(hornet));

            // a hit carrying both silk types weaves two
            SetSilk(hornet, 0);
            // Built by hand so that one hit carries both silk damage types. It uses Hornet's own
            // needle hitbox group, so it covers the enemy spawned above. Two silk rather than
            // three shows the double type replaces the single one instead of adding to it.
            var attack = new OverlapAttack { attacker = hornet.gameObject, teamIndex = TeamIndex.Player, damage = 1f, hitBoxGroup = Group(hornet, "NeedleGroup") };
            DamageAPI.AddModdedDamageType(attack, HornetHooks.silkGainDamageType);
            DamageAPI.AddModdedDamageType(attack, HornetHooks.silkGainDoubleDamageType);
            Assert.True(attack.Fire());
            Assert.Equal(2, Silk(hornet));
        }

        [Fact]
        public void ASpendIsAllOrNothing()
        {
            var hornet = SpawnHornet();
            SetSilk(hornet, 3);
            // Asking for 4 with only 3 fails and leaves all 3; asking for exactly 3 succeeds and
            // empties the count.
            Assert.False(HornetSilk.TrySpend(hornet, 4));
            Assert.Equal(3, Silk(hornet));
            Assert.True(HornetSilk.TrySpend(hornet, 3));
            Assert.Equal(0, Silk(hornet));
        }

        [Fact]
        public void AnotherCharactersSilkHitsWeaveNothing()
        {
            var hornet = SpawnHornet();
            var enemy = SpawnEnemy(new Vector3(5f, 0f, 0f));
            var ally = SpawnEnemy(new Vector3(0f, 0.5f, 1.5f));
            ally.teamComponent.teamIndex = TeamIndex.Player;
            enemy.healthComponent.health = 50f;
            // The attack belongs to the Monster-team enemy and covers Hornet's needle area, where
            // a player-team ally stands, so Fire has a target.
            var attack = new OverlapAttack { attacker = enemy.gameObject, teamIndex = TeamIndex.Monster, damage = 1f, hitBoxGroup = Group(hornet, "NeedleGroup") };
            DamageAPI.AddModdedDamageType(attack, HornetHooks.silkGainDamageType);
            DamageAPI.AddModdedDamageType(attack, HornetHooks.beastLeechDamageType);
            Assert.True(attack.Fire());
            // The enemy sits at 50 of 1000 health so that a leech heal would show; it must gain no
            // silk buff and no health.
            Assert.Equal((0, 50f), (enemy.GetBuffCount(HornetBuffs.silkBuff), enemy.healthComponent.health));
        }

        /// <summary>
        /// Single throws unless the model has exactly one hitbox group with that name.
        /// </summary>
        private static HitBoxGroup Group(CharacterBody body, string name) =>
            body.modelLocator.modelTransform.GetComponents<HitBoxGroup>().Single(g => g.groupName == name);
    }
}
