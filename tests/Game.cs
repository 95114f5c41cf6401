// Plays the game's part for the tests: loads the plug-in once as BepInEx does, spawns Hornet from the
// registered prefab and enemies of another team, picks loadouts, presses buttons and runs fixed steps.
using System.Collections.Generic;
using System.Linq;
using HornetMod;
using R2API;
using RoR2;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HornetMod.Tests
{
    /// <summary>
    /// Static state here, the loaded plug-in and the log, is shared by every test, which is why the
    /// assembly attribute above turns off parallel test runs.
    /// </summary>
    public abstract class Game
    {
        /// <summary>
        /// Collects every Unity log message. It is cleared before each test so that tests can
        /// assert on exactly what they caused to be logged.
        /// </summary>
        public static readonly List<string> log = new List<string>();
        /// <summary>
        /// Snapshot of the messages logged while the plug-in loaded, kept because log itself is
        /// cleared per test.
        /// </summary>
        public static readonly string[] loadLog;

        static Game()
        {
            // The handler is attached before the plug-in is created so that its load-time messages
            // are captured.
            Application.logMessageReceived += (message, stackTrace, type) => log.Add(message);
            // Adding the HornetPlugin component is what loads the mod, and the host's name is what
            // the per-test cleanup spares.
            new GameObject("BepInEx_Manager").AddComponent<HornetPlugin>();
            loadLog = log.ToArray();
        }

        protected Game()
        {
            // Destroys every root object except the plug-in's host, so that bodies and walls from
            // an earlier test cannot interfere.
            foreach (var obj in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.gameObject.name != "BepInEx_Manager"))
            {
                Object.Destroy(obj.gameObject);
            }
            log.Clear();
        }

        /// <summary>
        /// Throws unless exactly one registered body is named HornetBody.
        /// </summary>
        public static GameObject HornetPrefab => ContentAddition.bodies.Single(b => b.name == "HornetBody");

        // Hornet on the player team, standing, with no crit chance so that damage is exact
        public static CharacterBody SpawnHornet(Vector3 position = default, string primary = null, string secondary = null, string utility = null, string special = null)
        {
            var body = Object.Instantiate(HornetPrefab, position, Quaternion.identity).GetComponent<CharacterBody>();
            body.teamComponent.teamIndex = TeamIndex.Player;
            body.baseCrit = 0f;
            body.characterMotor.isGrounded = true;
            var skills = body.skillLocator;
            // Pairs each slot with its requested skill name. Null keeps the slot's default;
            // otherwise the variant whose skillName matches is installed, and Single throws if
            // none or several match.
            foreach (var (slot, name) in new[] { (skills.primary, primary), (skills.secondary, secondary), (skills.utility, utility), (skills.special, special) })
            {
                if (name != null) slot.SetBaseSkill(slot.skillFamily.variants.Single(v => v.skillDef.skillName == name).skillDef);
            }
            // One step lets the new body and its skills start up before the caller acts.
            Step();
            return body;
        }

        public static CharacterBody SpawnEnemy(Vector3 position)
        {
            var body = Object.Instantiate(LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody"), position, Quaternion.identity).GetComponent<CharacterBody>();
            body.teamComponent.teamIndex = TeamIndex.Monster;
            body.baseCrit = 0f;
            // Health starts at a known 1000 so that Lost measures damage from a fixed point.
            body.baseMaxHealth = body.healthComponent.health = 1000f;
            return body;
        }

        public static BoxCollider Wall(Vector3 center, Vector3 size)
        {
            // The wall goes on the world layer so the game treats it as level geometry.
            var wall = new GameObject("Wall") { layer = LayerIndex.world.intVal }.AddComponent<BoxCollider>();
            wall.transform.position = center;
            wall.size = size;
            return wall;
        }

        public static void Step(int steps = 1)
        {
            // All test timings are counted in these whole fixed steps.
            for (int i = 0; i < steps; i++) Time.RunFixedStep();
        }

        // presses the button for one step, then lets go
        public static void Press(CharacterBody body, SkillSlot slot)
        {
            // The button is down for exactly one fixed step and then released.
            Hold(body, slot, true);
            Step();
            Hold(body, slot, false);
        }

        public static void Hold(CharacterBody body, SkillSlot slot, bool down)
        {
            var input = body.inputBank;
            // skill1 through skill4 correspond to primary, secondary, utility and special in turn.
            if (slot == SkillSlot.Primary) input.skill1.down = down;
            if (slot == SkillSlot.Secondary) input.skill2.down = down;
            if (slot == SkillSlot.Utility) input.skill3.down = down;
            if (slot == SkillSlot.Special) input.skill4.down = down;
        }

        public static EntityStateMachine Machine(CharacterBody body, string name) => EntityStateMachine.FindByCustomName(body.gameObject, name);

        public static int Silk(CharacterBody body) => Survivors.Hornet.HornetSilk.Get(body);

        public static void SetSilk(CharacterBody body, int silk) => body.SetBuffCount(Survivors.Hornet.HornetBuffs.silkBuff.buffIndex, silk);

        /// <summary>
        /// Health lost so far, counted down from max health; 0 means the body is untouched.
        /// </summary>
        public static float Lost(CharacterBody body) => body.maxHealth - body.healthComponent.health;

        /// <summary>
        /// Damages the victim at its core position directly, with no hitbox involved.
        /// </summary>
        public static void Hit(CharacterBody victim, float damage, GameObject attacker, DamageType damageType = DamageType.Generic) =>
            victim.healthComponent.TakeDamage(new DamageInfo { damage = damage, attacker = attacker, position = victim.corePosition, damageType = damageType });
    }
}
