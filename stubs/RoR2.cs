// Stand-in for the game's own assembly (Risk of Rain 2): only the members the mod calls. The rules
// the mod rests on work for real (bodies, stats, buffs, health and the damage path, attacks, skills,
// projectiles); sound and effects only write a log line naming what would play.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EntityStates;
using RoR2.Skills;
using UnityEngine;

namespace RoR2
{
    public enum TeamIndex { None = -1, Neutral, Player, Monster }

    public enum BuffIndex { None = -1 }

    public enum BodyIndex { None = -1 }

    public enum SkillSlot { None = -1, Primary, Secondary, Utility, Special }

    public enum DifficultyIndex { Easy, Normal, Hard }

    public enum AttackerFiltering { Default, AlwaysHit, NeverHitSelf }

    [Flags]
    public enum DamageType : uint { Generic = 0, Stun1s = 1 << 5, DoT = 1 << 13, Silent = 1 << 19, VoidDeath = 1 << 22 }

    public struct DamageTypeCombo
    {
        public DamageType damageType;
        public static implicit operator DamageTypeCombo(DamageType damageType) => new DamageTypeCombo { damageType = damageType };
    }

    public struct ProcChainMask { }

    public struct LayerIndex
    {
        public int intVal;
        public LayerMask mask => 1 << intVal;
        public static readonly LayerIndex entityPrecise = new LayerIndex { intVal = 10 };
        public static readonly LayerIndex world = new LayerIndex { intVal = 11 };

        public static class CommonMasks
        {
            public static readonly LayerMask bullet = world.mask | entityPrecise.mask;
        }
    }

    public class TeamComponent : MonoBehaviour
    {
        public TeamIndex teamIndex = TeamIndex.None;

        public static TeamIndex GetObjectTeam(GameObject gameObject)
        {
            var team = gameObject ? gameObject.GetComponent<TeamComponent>() : null;
            return team ? team.teamIndex : TeamIndex.None;
        }
    }

    public class BuffDef : ScriptableObject
    {
        public BuffIndex buffIndex = BuffIndex.None;
        public Sprite iconSprite;
        public Color buffColor;
        public bool canStack, isDebuff, isHidden, isCooldown;
    }

    public class CharacterBody : MonoBehaviour
    {
        public string baseNameToken, subtitleNameToken;
        public Color bodyColor;
        public Texture portraitIcon;
        public GameObject _defaultCrosshairPrefab, preferredPodPrefab;
        public float baseMaxHealth, baseRegen, baseArmor, baseDamage, baseMoveSpeed, baseCrit, baseAttackSpeed = 1f;
        public int baseJumpCount = 1;
        public BodyIndex bodyIndex = BodyIndex.None;
        public CharacterMaster master;

        private Dictionary<BuffIndex, int> buffs;
        private List<(BuffIndex index, float timer)> timedBuffs;

        // stats at level one, straight from the base stats
        public float maxHealth => baseMaxHealth;
        /// <summary>
        /// Items, buffs and level never change these here; the game's RecalculateStats folds them
        /// in, so a buff meant to raise armor or speed has no effect in this stub.
        /// </summary>
        public float regen => baseRegen;
        public float armor => baseArmor;
        public float damage => baseDamage;
        public float moveSpeed => baseMoveSpeed;
        public float crit => baseCrit;
        public float attackSpeed => baseAttackSpeed;
        public int maxJumpCount => baseJumpCount;

        public HealthComponent healthComponent => GetComponent<HealthComponent>();
        public CharacterMotor characterMotor => GetComponent<CharacterMotor>();
        public InputBankTest inputBank => GetComponent<InputBankTest>();
        public SkillLocator skillLocator => GetComponent<SkillLocator>();
        public ModelLocator modelLocator => GetComponent<ModelLocator>();
        public TeamComponent teamComponent => GetComponent<TeamComponent>();
        public Vector3 corePosition => transform.position;
        /// <summary>
        /// Both positions are the transform's position here; in the game footPosition lies at the
        /// bottom of the body's collider, below corePosition.
        /// </summary>
        public Vector3 footPosition => transform.position;

        private void Awake()
        {
            buffs = new Dictionary<BuffIndex, int>();
            timedBuffs = new List<(BuffIndex, float)>();
        }

        public int GetBuffCount(BuffIndex buffType) => buffs.TryGetValue(buffType, out var count) ? count : 0;
        public int GetBuffCount(BuffDef buffDef) => buffDef ? GetBuffCount(buffDef.buffIndex) : 0;
        public bool HasBuff(BuffDef buffDef) => GetBuffCount(buffDef) > 0;
        public void SetBuffCount(BuffIndex buffType, int newCount) => buffs[buffType] = Math.Max(newCount, 0);

        public void AddTimedBuff(BuffDef buffDef, float duration)
        {
            int existing = timedBuffs.FindIndex(t => t.index == buffDef.buffIndex);
            if (!buffDef.canStack && existing >= 0)
            {
                timedBuffs[existing] = (buffDef.buffIndex, Math.Max(timedBuffs[existing].timer, duration));
                return;
            }
            SetBuffCount(buffDef.buffIndex, buffDef.canStack ? GetBuffCount(buffDef) + 1 : 1);
            timedBuffs.Add((buffDef.buffIndex, duration));
        }

        public void ClearTimedBuffs(BuffDef buffDef)
        {
            int removed = timedBuffs.RemoveAll(t => t.index == buffDef.buffIndex);
            SetBuffCount(buffDef.buffIndex, GetBuffCount(buffDef) - removed);
        }

        private void FixedUpdate()
        {
            for (int i = timedBuffs.Count - 1; i >= 0; i--)
            {
                var (index, timer) = timedBuffs[i];
                timer -= Time.fixedDeltaTime;
                if (timer > 0f)
                {
                    timedBuffs[i] = (index, timer);
                    continue;
                }
                timedBuffs.RemoveAt(i);
                SetBuffCount(index, GetBuffCount(index) - 1);
            }
        }
    }

    public class HealthComponent : MonoBehaviour
    {
        public CharacterBody body;
        public float health;

        public float fullHealth => body.maxHealth;
        public bool alive => health > 0f;
        public float combinedHealthFraction => health / fullHealth;

        private void Awake()
        {
            body = GetComponent<CharacterBody>();
            health = fullHealth;
        }

        public float Heal(float amount, ProcChainMask procChainMask, bool nonRegen = true)
        {
            if (!alive || amount <= 0f) return 0f;
            float before = health;
            health = Math.Min(health + amount, fullHealth);
            return health - before;
        }

        public float HealFraction(float fraction, ProcChainMask procChainMask) => Heal(fraction * fullHealth, procChainMask);

        // every hit goes through the TakeDamageProcess hook chain, ending in the game's own processing
        public void TakeDamage(DamageInfo damageInfo) => global::On.RoR2.HealthComponent.Run(this, damageInfo);

        internal void TakeDamageProcess(DamageInfo damageInfo)
        {
            if (!alive || damageInfo.rejected) return;
            if (body.HasBuff(RoR2Content.Buffs.HiddenInvincibility))
            {
                damageInfo.rejected = true;
                return;
            }
            // Armor, shield and barrier are skipped and a crit simply doubles damage, so 12 damage
            // with crit takes 24 health; the game also reduces damage by armor and uses the
            // attacker's crit multiplier.
            float amount = damageInfo.crit ? damageInfo.damage * 2f : damageInfo.damage;
            // Reaching zero only makes alive false; the game also runs the body's death handling.
            health = Math.Max(health - amount, 0f);
            GlobalEventManager.onServerDamageDealt?.Invoke(new DamageReport(damageInfo, amount));
        }

        internal static IEnumerable<HealthComponent> Targets(TeamIndex attackerTeam) =>
            UnityEngine.Object.FindObjectsOfType<HealthComponent>().Where(h => h.alive && TeamComponent.GetObjectTeam(h.gameObject) != attackerTeam);
    }

    public class DamageInfo
    {
        public GameObject attacker, inflictor;
        public float damage, procCoefficient;
        public bool crit, rejected;
        public Vector3 position, force;
        public DamageTypeCombo damageType;
    }

    public class DamageReport
    {
        public DamageInfo damageInfo;
        public CharacterBody attackerBody;
        public float damageDealt;

        public DamageReport(DamageInfo damageInfo, float damageDealt)
        {
            this.damageInfo = damageInfo;
            this.damageDealt = damageDealt;
            attackerBody = damageInfo.attacker ? damageInfo.attacker.GetComponent<CharacterBody>() : null;
        }
    }

    public static class GlobalEventManager
    {
        public static Action<DamageReport> onServerDamageDealt;
    }

    public class HitBox : MonoBehaviour
    {
        // the box is the unit cube of its transform, so the transform's scale is its size
        internal bool Contains(Vector3 point)
        {
            Vector3 local = transform.InverseTransformPoint(point);
            return Math.Abs(local.x) <= 0.5f && Math.Abs(local.y) <= 0.5f && Math.Abs(local.z) <= 0.5f;
        }
    }

    public class HitBoxGroup : MonoBehaviour
    {
        public string groupName;
        public HitBox[] hitBoxes;
    }

    public class OverlapAttack
    {
        public GameObject attacker, inflictor, hitEffectPrefab;
        public TeamIndex teamIndex;
        public float damage, procCoefficient, pushAwayForce;
        public HitBoxGroup hitBoxGroup;
        public bool isCrit;
        public DamageTypeCombo damageType;
        private readonly List<HealthComponent> ignored = new List<HealthComponent>();

        // hits each live body of another team inside the hit boxes, once until the ignore list is reset
        public bool Fire()
        {
            if (!hitBoxGroup) return false;
            bool hit = false;
            foreach (var victim in HealthComponent.Targets(teamIndex).ToArray())
            {
                // Only the victim's corePosition is tested against the boxes; the game overlaps
                // the boxes with hurtbox colliders, so a body partly inside counts there but not
                // here. pushAwayForce and hitEffectPrefab are not used.
                if (ignored.Contains(victim) || !hitBoxGroup.hitBoxes.Any(h => h && h.Contains(victim.body.corePosition))) continue;
                ignored.Add(victim);
                var damageInfo = new DamageInfo { attacker = attacker, inflictor = inflictor, damage = damage, crit = isCrit, position = victim.body.corePosition, procCoefficient = procCoefficient, damageType = damageType };
                R2API.DamageAPI.CopyModdedDamageTypes(this, damageInfo);
                victim.TakeDamage(damageInfo);
                hit = true;
            }
            return hit;
        }

        public void ResetIgnoredHealthComponents() => ignored.Clear();
    }

    public class BlastAttack
    {
        public enum FalloffModel { None, Linear, SweetSpot }

        public GameObject attacker, inflictor;
        public TeamIndex teamIndex;
        public Vector3 position;
        public float radius, baseDamage, procCoefficient, baseForce;
        public FalloffModel falloffModel;
        public bool crit;
        public DamageTypeCombo damageType;
        public AttackerFiltering attackerFiltering;

        public void Fire()
        {
            foreach (var victim in HealthComponent.Targets(teamIndex).ToArray())
            {
                if (attackerFiltering == AttackerFiltering.NeverHitSelf && victim.gameObject == attacker) continue;
                // falloffModel and baseForce are not read: every target within radius takes the
                // full baseDamage, while in the game Linear and SweetSpot falloff lower damage
                // with distance from position.
                if (Vector3.Distance(victim.body.corePosition, position) > radius) continue;
                victim.TakeDamage(new DamageInfo { attacker = attacker, inflictor = inflictor, damage = baseDamage, crit = crit, position = victim.body.corePosition, procCoefficient = procCoefficient, damageType = damageType });
            }
        }
    }

    public class BulletAttack
    {
        public enum FalloffModel { None, DefaultBullet, Buckshot }

        public GameObject owner, weapon, tracerEffectPrefab, hitEffectPrefab;
        public Vector3 origin, aimVector;
        public float damage, procCoefficient, force, maxDistance, radius;
        public LayerMask stopperMask, hitMask;
        public bool isCrit, smartCollision;
        public FalloffModel falloffModel;
        public string muzzleName;

        // hits every body of another team within radius of the ray, up to maxDistance or the first wall
        public void Fire()
        {
            var direction = aimVector.normalized;
            float reach = maxDistance;
            if (Physics.Raycast(origin, direction, out var wall, maxDistance, stopperMask, QueryTriggerInteraction.Ignore)) reach = wall.distance;
            // Every body near the ray is hit, not only the first, and falloffModel, force and
            // hitMask go unused; in the game a stopperMask holding entity layers ends the bullet
            // at its first body, and DefaultBullet or Buckshot falloff lowers damage at range.
            foreach (var victim in HealthComponent.Targets(TeamComponent.GetObjectTeam(owner)).ToArray())
            {
                Vector3 offset = victim.body.corePosition - origin;
                float along = Vector3.Dot(offset, direction);
                if (along < 0f || along > reach || (offset - direction * along).magnitude > radius) continue;
                victim.TakeDamage(new DamageInfo { attacker = owner, inflictor = weapon, damage = damage, crit = isCrit, position = victim.body.corePosition, procCoefficient = procCoefficient });
            }
            if (tracerEffectPrefab) EffectManager.SpawnEffect(tracerEffectPrefab, new EffectData { origin = origin + direction * reach }, true);
        }
    }

    public class EffectData
    {
        public Vector3 origin;
        public Quaternion rotation;
        public float scale = 1f;
    }

    // effects are presentation: each spawn writes one log line naming the effect and where
    public static class EffectManager
    {
        public static void SpawnEffect(GameObject effectPrefab, EffectData effectData, bool transmit) =>
            Debug.Log("Effect " + effectPrefab.name + " at " + effectData.origin);

        public static void SimpleEffect(GameObject effectPrefab, Vector3 position, Quaternion rotation, bool transmit) =>
            SpawnEffect(effectPrefab, new EffectData { origin = position, rotation = rotation }, transmit);

        public static void SimpleMuzzleFlash(GameObject effectPrefab, GameObject obj, string muzzleName, bool transmit) =>
            Debug.Log("Effect " + effectPrefab.name + " at " + muzzleName);
    }

    public static class Util
    {
        private static readonly System.Random random = new System.Random();

        // sound is presentation: each play writes one log line naming the event
        public static uint PlaySound(string soundString, GameObject gameObject)
        {
            if (string.IsNullOrEmpty(soundString)) return 0;
            Debug.Log("Sound " + soundString);
            // Returns 1 for any named event, where the game returns the Wwise playing ID.
            return 1;
        }

        /// <summary>
        /// attackSpeedStat is ignored; the game passes it to Wwise as a parameter so the sound can
        /// follow attack speed.
        /// </summary>
        public static uint PlayAttackSpeedSound(string soundString, GameObject gameObject, float attackSpeedStat) => PlaySound(soundString, gameObject);

        /// <summary>
        /// effectOriginMaster is ignored here; the game applies that master's luck with extra
        /// rolls. Example: 25 succeeds when a draw from 0 to 100 falls below 25; 0 or less never
        /// succeeds, 100 or more always does.
        /// </summary>
        public static bool CheckRoll(float percentChance, CharacterMaster effectOriginMaster = null) =>
            percentChance >= 100f || (percentChance > 0f && random.NextDouble() * 100.0 < percentChance);

        public static Quaternion QuaternionSafeLookRotation(Vector3 forward) =>
            forward.sqrMagnitude > 1e-10f ? Quaternion.LookRotation(forward) : Quaternion.identity;
    }

    public class CharacterMotor : MonoBehaviour
    {
        public Vector3 velocity;
        public bool isGrounded;
        public int jumpCount;
        public KinematicCharacterController.KinematicCharacterMotor Motor => GetComponent<KinematicCharacterController.KinematicCharacterMotor>();

        /// <summary>
        /// No gravity, collision or ground check: velocity moves the body in a straight line each
        /// fixed step, and isGrounded changes only when code sets it; the game moves bodies through
        /// KinematicCharacterMotor.
        /// </summary>
        private void FixedUpdate() => transform.position = transform.position + velocity * Time.fixedDeltaTime;
    }

    public class CharacterDirection : MonoBehaviour
    {
        public Vector3 forward
        {
            get => transform.forward;
            set => transform.rotation = Util.QuaternionSafeLookRotation(value);
        }
    }

    public class InputBankTest : MonoBehaviour
    {
        public struct ButtonState
        {
            public bool down;
        }

        public ButtonState skill1, skill2, skill3, skill4;
        public Vector3 moveVector;
        public Vector3 aimDirection = Vector3.forward;
        public Vector3 aimOrigin => transform.position;
    }

    public class ModelLocator : MonoBehaviour
    {
        public Transform modelTransform;
    }

    public class ChildLocator : MonoBehaviour
    {
        public struct NameTransformPair
        {
            public string name;
            public Transform transform;
        }

        public NameTransformPair[] transformPairs = Array.Empty<NameTransformPair>();

        public Transform FindChild(string childName) => transformPairs.FirstOrDefault(p => p.name == childName).transform;
    }

    public class CharacterModel : MonoBehaviour
    {
        public struct RendererInfo
        {
            public Renderer renderer;
            public Material defaultMaterial;
            public UnityEngine.Rendering.ShadowCastingMode defaultShadowCastingMode;
            public bool ignoreOverlays;
        }

        public CharacterBody body;
        public RendererInfo[] baseRendererInfos = Array.Empty<RendererInfo>();
        public ItemDisplayRuleSet itemDisplayRuleSet;
    }

    public class ItemDisplayRuleSet : ScriptableObject
    {
        public struct KeyAssetRuleGroup { }

        public KeyAssetRuleGroup[] keyAssetRuleGroups = Array.Empty<KeyAssetRuleGroup>();
    }

    public class SkinDef : ScriptableObject
    {
        public string nameToken;
        public Sprite icon;
        public CharacterModel.RendererInfo[] rendererInfos;
        public GameObject rootObject;
    }

    public class ModelSkinController : MonoBehaviour
    {
        public SkinDef[] skins;
    }

    public class CharacterCameraParams : ScriptableObject
    {
        public CharacterCameraParamsData data;
    }

    public struct CharacterCameraParamsData
    {
        public float pivotVerticalOffset;
        public Vector3 idealLocalCameraPos;
    }

    public class CameraTargetParams : MonoBehaviour
    {
        public CharacterCameraParams cameraParams;
    }

    public class CharacterMaster : MonoBehaviour
    {
        public GameObject bodyPrefab;
    }

    public class UnlockableDef : ScriptableObject
    {
        public string cachedName, nameToken;
        public Sprite achievementIcon;
    }

    public class SurvivorDef : ScriptableObject
    {
        public string cachedName, displayNameToken, descriptionToken, outroFlavorToken, mainEndingEscapeFailureFlavorToken;
        public GameObject bodyPrefab, displayPrefab;
        public Color primaryColor;
        public float desiredSortPosition;
        public UnlockableDef unlockableDef;
    }

    public class SkillLocator : MonoBehaviour
    {
        public struct PassiveSkill
        {
            public bool enabled;
            public string skillNameToken, skillDescriptionToken;
            public Sprite icon;
        }

        public GenericSkill primary, secondary, utility, special;
        public PassiveSkill passiveSkill;

        public SkillSlot FindSkillSlot(GenericSkill skill) =>
            skill == null ? SkillSlot.None : skill == primary ? SkillSlot.Primary : skill == secondary ? SkillSlot.Secondary
            : skill == utility ? SkillSlot.Utility : skill == special ? SkillSlot.Special : SkillSlot.None;
    }

    public class GenericSkill : MonoBehaviour
    {
        public string skillName;
        public SkillFamily _skillFamily;
        public SkillFamily skillFamily => _skillFamily;
        public SkillDef skillDef { get; private set; }
        public SkillDef.BaseSkillInstanceData skillInstanceData;
        public int stock;
        public float rechargeStopwatch;

        public CharacterBody characterBody => GetComponent<CharacterBody>();
        public int maxStock => skillDef ? skillDef.baseMaxStock : 0;
        public EntityStateMachine stateMachine => skillDef ? EntityStateMachine.FindByCustomName(gameObject, skillDef.activationStateMachineName) : null;

        private void Awake()
        {
            if (skillFamily) SetBaseSkill(skillFamily.defaultSkillDef);
        }

        // the loadout's choice for this slot; the slot starts with its stock full
        public void SetBaseSkill(SkillDef newSkillDef)
        {
            skillDef = newSkillDef;
            skillInstanceData = skillDef.OnAssigned(this);
            // fullRestockOnAssign is never read: assigning a skill always fills its stock here,
            // while the game checks that flag.
            stock = maxStock;
            rechargeStopwatch = 0f;
        }

        public bool IsReady() => skillDef && skillDef.IsReady(this);

        public bool ExecuteIfReady()
        {
            if (!skillDef || !skillDef.CanExecute(this)) return false;
            stock -= skillDef.stockToConsume;
            skillDef.OnExecute(this);
            return true;
        }

        private void FixedUpdate()
        {
            if (!skillDef) return;
            skillDef.OnFixedUpdate(this);
            if (stock >= maxStock) return;
            rechargeStopwatch += Time.fixedDeltaTime;
            if (rechargeStopwatch < skillDef.baseRechargeInterval) return;
            rechargeStopwatch = 0f;
            stock = Math.Min(stock + skillDef.rechargeStock, maxStock);
        }
    }

    public class EntityStateMachine : MonoBehaviour
    {
        public string customName;
        public SerializableEntityStateType initialStateType, mainStateType;
        public EntityState state { get; private set; }
        private EntityState nextState;

        public static EntityStateMachine FindByCustomName(GameObject gameObject, string customName) =>
            gameObject.GetComponentsInChildren<EntityStateMachine>().FirstOrDefault(m => m.customName == customName);

        public void SetNextState(EntityState newNextState)
        {
            newNextState.outer = this;
            nextState = newNextState;
        }

        public void SetNextStateToMain() => SetNextState(mainStateType.Instantiate());

        public bool HasPendingState() => nextState != null;

        public bool CanInterruptState(InterruptPriority interruptPriority) =>
            (nextState ?? state) == null || (nextState ?? state).GetMinimumInterruptPriority() <= interruptPriority;

        public bool SetInterruptState(EntityState newNextState, InterruptPriority interruptPriority)
        {
            if (!CanInterruptState(interruptPriority)) return false;
            SetNextState(newNextState);
            return true;
        }

        private void FixedUpdate()
        {
            if (state == null && nextState == null) SetNextState(initialStateType.Instantiate());
            if (nextState != null)
            {
                var entering = nextState;
                nextState = null;
                state?.OnExit();
                state = entering;
                state.OnEnter();
            }
            state.FixedUpdate();
        }
    }

    public static class RoR2Content
    {
        public static class Buffs
        {
            public static readonly BuffDef HiddenInvincibility = R2API.ContentAddition.Register(new BuffDef { name = "bdHiddenInvincibility" });
        }

        public static class GameEndings
        {
            public static readonly GameEndingDef MainEnding = new GameEndingDef { name = "MainEnding", isWin = true };
            public static readonly GameEndingDef ObliterationEnding = new GameEndingDef { name = "ObliterationEnding" };
            public static readonly GameEndingDef StandardLoss = new GameEndingDef { name = "StandardLoss" };
        }
    }

    public static class BodyCatalog
    {
        /// <summary>
        /// Only bodies added through ContentAddition are searched, so a game body such as
        /// CommandoBody gives BodyIndex.None (-1) here; the game's catalog holds every body.
        /// </summary>
        public static BodyIndex FindBodyIndex(string bodyName) =>
            (BodyIndex)R2API.ContentAddition.bodies.FindIndex(b => b.name == bodyName);
    }

    public static class Language
    {
        public static string GetString(string token, string language) => R2API.LanguageAPI.Lookup(token, language);
    }

    // the game's content: a blank prefab for every key, except the ones the mod clones or reads
    public static class LegacyResourcesAPI
    {
        public static T Load<T>(string path) where T : UnityEngine.Object => (T)(UnityEngine.Object)GameContent.Load(path);
    }

    internal static class GameContent
    {
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        internal static GameObject Load(string key)
        {
            if (prefabs.TryGetValue(key, out var prefab)) return prefab;
            string name = key.Split('/').Last().Replace(".prefab", "");
            prefab = new GameObject(name, true);
            if (name == "CommandoBody") Commando(prefab);
            if (name == "MercMonsterMaster")
            {
                prefab.AddComponent<CharacterMaster>().bodyPrefab = Load("Prefabs/CharacterBodies/MercBody");
                prefab.AddComponent<CharacterAI.AISkillDriver>().customName = "Slash";
                prefab.AddComponent<CharacterAI.AISkillDriver>().customName = "Chase";
            }
            if (name == "LunarNeedleProjectile")
            {
                prefab.AddComponent<Projectile.ProjectileController>();
                prefab.AddComponent<Projectile.ProjectileDamage>();
                prefab.AddComponent<Projectile.ProjectileSimple>().desiredForwardSpeed = 120f;
                prefab.AddComponent<Projectile.ProjectileDirectionalTargetFinder>().lookRange = 20f;
            }
            if (name == "TracerHuntressSnipe") prefab.AddComponent<LineRenderer>().sharedMaterial = new Material { name = "matHuntressTracer" };
            return prefabs[key] = prefab;
        }

        private static void Commando(GameObject body)
        {
            var stats = body.AddComponent<CharacterBody>();
            stats.baseNameToken = "COMMANDO_BODY_NAME";
            stats.baseMaxHealth = 110f;
            stats.baseRegen = 1f;
            stats.baseDamage = 12f;
            stats.baseMoveSpeed = 7f;
            stats.baseCrit = 1f;
            body.AddComponent<HealthComponent>();
            body.AddComponent<TeamComponent>();
            body.AddComponent<CharacterMotor>();
            body.AddComponent<KinematicCharacterController.KinematicCharacterMotor>();
            body.AddComponent<CharacterDirection>();
            body.AddComponent<InputBankTest>();
            body.AddComponent<SkillLocator>();
            body.AddComponent<CameraTargetParams>().cameraParams = ScriptableObject.CreateInstance<CharacterCameraParams>();
            var main = body.AddComponent<EntityStateMachine>();
            main.customName = "Body";
            main.initialStateType = main.mainStateType = new SerializableEntityStateType(typeof(GenericCharacterMain));
            var modelBase = new GameObject("ModelBase").transform;
            modelBase.SetParent(body.transform, false);
            var model = new GameObject("mdlCommandoDualies").transform;
            model.SetParent(modelBase, false);
            model.gameObject.AddComponent<CharacterModel>().body = stats;
            model.gameObject.AddComponent<ChildLocator>();
            body.AddComponent<ModelLocator>().modelTransform = model;
        }
    }

    public class RegisterAchievementAttribute : Attribute
    {
        public readonly string unlockableRewardIdentifier;

        public RegisterAchievementAttribute(string identifier, string unlockableRewardIdentifier, string prerequisiteAchievementIdentifier, uint lunarCoinReward, Type serverTrackerType = null)
        {
            this.unlockableRewardIdentifier = unlockableRewardIdentifier;
        }
    }

    public class UserProfile
    {
        private readonly List<UnlockableDef> unlocks = new List<UnlockableDef>();
        public void GrantUnlockable(UnlockableDef unlockableDef) => unlocks.Add(unlockableDef);
        public bool HasUnlockable(UnlockableDef unlockableDef) => unlocks.Contains(unlockableDef);
    }

    public class LocalUser
    {
        public UserProfile userProfile = new UserProfile();
        public CharacterBody cachedBody;
    }

    public class GameEndingDef : ScriptableObject
    {
        public bool isWin;
    }

    public class DifficultyDef
    {
        public float scalingValue;
    }

    public static class DifficultyCatalog
    {
        private static readonly DifficultyDef[] difficulties = { new DifficultyDef { scalingValue = 1f }, new DifficultyDef { scalingValue = 2f }, new DifficultyDef { scalingValue = 3f } };
        public static DifficultyDef GetDifficultyDef(DifficultyIndex difficultyIndex) => difficulties[(int)difficultyIndex];
    }

    public class RunReport
    {
        public GameEndingDef gameEnding;
    }

    public class Run
    {
        public DifficultyIndex selectedDifficulty;
        public static event Action<Run, RunReport> onClientGameOverGlobal;
        // the game ends the run: every client hears of it with the run's report
        public void EndGame(GameEndingDef gameEnding) => onClientGameOverGlobal?.Invoke(this, new RunReport { gameEnding = gameEnding });
    }
}

namespace RoR2.Achievements
{
    public abstract class BaseAchievement
    {
        public LocalUser localUser;

        public virtual void OnInstall() { }

        public virtual void OnUninstall() { }

        // grants the unlockable that the class's RegisterAchievement attribute names
        public void Grant()
        {
            var attribute = GetType().GetCustomAttribute<RegisterAchievementAttribute>();
            var unlockable = R2API.ContentAddition.unlockables.FirstOrDefault(u => u.cachedName == attribute.unlockableRewardIdentifier);
            if (unlockable) localUser.userProfile.GrantUnlockable(unlockable);
        }
    }
}

namespace RoR2.CharacterAI
{
    public class AISkillDriver : MonoBehaviour
    {
        public string customName;
        public SkillSlot skillSlot;
        public bool requireSkillReady;
        public float minDistance, maxDistance;
    }
}

namespace RoR2.Projectile
{
    public class ProjectileController : MonoBehaviour
    {
        public GameObject owner;
    }

    public class ProjectileDamage : MonoBehaviour
    {
        public float damage, force;
        public bool crit;
    }

    public class ProjectileSimple : MonoBehaviour
    {
        /// <summary>
        /// Nothing moves the projectile or removes it after lifetime here; in the game
        /// ProjectileSimple flies it forward at desiredForwardSpeed and destroys it when lifetime
        /// runs out.
        /// </summary>
        public float desiredForwardSpeed, lifetime = 5f;
    }

    public class ProjectileDirectionalTargetFinder : MonoBehaviour
    {
        /// <summary>
        /// No target search runs here; in the game this component looks for targets within
        /// lookRange and lookCone.
        /// </summary>
        public float lookRange, lookCone;
    }

    public class ProjectileManager
    {
        public static readonly ProjectileManager instance = new ProjectileManager();

        public void FireProjectile(GameObject prefab, Vector3 position, Quaternion rotation, GameObject owner, float damage, float force, bool crit)
        {
            // Instantiated locally with no network spawn; the game's ProjectileManager also spawns
            // the projectile on the network.
            var projectile = UnityEngine.Object.Instantiate(prefab, position, rotation);
            projectile.GetComponent<ProjectileController>().owner = owner;
            var projectileDamage = projectile.GetComponent<ProjectileDamage>();
            projectileDamage.damage = damage;
            projectileDamage.force = force;
            projectileDamage.crit = crit;
        }
    }
}

namespace RoR2.Skills
{
    public class SkillDef : ScriptableObject
    {
        public class BaseSkillInstanceData { }

        public string skillName, skillNameToken, skillDescriptionToken;
        public Sprite icon;
        public SerializableEntityStateType activationState;
        public string activationStateMachineName;
        public InterruptPriority interruptPriority = InterruptPriority.Any;
        public float baseRechargeInterval;
        public int baseMaxStock = 1, rechargeStock = 1, requiredStock = 1, stockToConsume = 1;
        /// <summary>
        /// mustKeyPress, isCombatSkill, cancelSprintingOnActivation and forceSprintDuringState are
        /// read nowhere in this stub; in the game they govern holding the key, combat status and
        /// sprinting.
        /// </summary>
        public bool fullRestockOnAssign = true, mustKeyPress, isCombatSkill = true, cancelSprintingOnActivation = true, forceSprintDuringState;

        public virtual BaseSkillInstanceData OnAssigned(GenericSkill skillSlot) => null;

        public virtual bool IsReady(GenericSkill skillSlot) => skillSlot.stock >= requiredStock;

        public virtual bool CanExecute(GenericSkill skillSlot)
        {
            var machine = skillSlot.stateMachine;
            return IsReady(skillSlot) && machine && !machine.HasPendingState() && machine.CanInterruptState(interruptPriority);
        }

        protected virtual EntityState InstantiateNextState(GenericSkill skillSlot)
        {
            var state = activationState.Instantiate();
            if (state is BaseSkillState skillState) skillState.activatorSkillSlot = skillSlot;
            return state;
        }

        public virtual void OnExecute(GenericSkill skillSlot) => skillSlot.stateMachine.SetInterruptState(InstantiateNextState(skillSlot), interruptPriority);

        public virtual void OnFixedUpdate(GenericSkill skillSlot) { }
    }

    // a combo: each use hands the next step to its state; the combo restarts once the skill's state
    // has been gone for longer than the grace duration
    public class SteppedSkillDef : SkillDef
    {
        public interface IStepSetter
        {
            void SetStep(int i);
        }

        public class InstanceData : BaseSkillInstanceData
        {
            public int step;
            public float graceTimer;
        }

        public int stepCount = 2;
        public float stepGraceDuration = 0.1f;

        public override BaseSkillInstanceData OnAssigned(GenericSkill skillSlot) => new InstanceData();

        protected override EntityState InstantiateNextState(GenericSkill skillSlot)
        {
            var state = base.InstantiateNextState(skillSlot);
            if (state is IStepSetter stepSetter) stepSetter.SetStep(((InstanceData)skillSlot.skillInstanceData).step);
            return state;
        }

        public override void OnExecute(GenericSkill skillSlot)
        {
            base.OnExecute(skillSlot);
            var data = (InstanceData)skillSlot.skillInstanceData;
            data.step = (data.step + 1) % stepCount;
            data.graceTimer = 0f;
        }

        public override void OnFixedUpdate(GenericSkill skillSlot)
        {
            var data = (InstanceData)skillSlot.skillInstanceData;
            var machine = skillSlot.stateMachine;
            if (machine && machine.state != null && machine.state.GetType() == activationState.stateType) return;
            data.graceTimer += Time.fixedDeltaTime;
            if (data.graceTimer > stepGraceDuration) data.step = 0;
        }
    }

    public class SkillFamily : ScriptableObject
    {
        public struct Variant
        {
            public SkillDef skillDef;
        }

        public Variant[] variants = Array.Empty<Variant>();
        public uint defaultVariantIndex;
        public SkillDef defaultSkillDef => variants.Length > defaultVariantIndex ? variants[defaultVariantIndex].skillDef : null;
    }
}

namespace KinematicCharacterController
{
    public class KinematicCharacterMotor : MonoBehaviour
    {
        /// <summary>
        /// time is ignored: grounding is cleared once and nothing keeps it off; the game stops
        /// ground snapping for that many seconds.
        /// </summary>
        public void ForceUnground(float time = 0.1f) => GetComponent<RoR2.CharacterMotor>().isGrounded = false;
    }
}
