/*
 * Reserves three custom damage types and adds two server-side hooks. After damage lands, the first
 * hook grants silk or heals the attacker according to the types on the hit. The second wraps the
 * game's damage processing: it checks for a parry before the hit resolves and for Bind after it.
 * HornetBuffs must be set up first, because both hooks read its buff fields.
 */
using RoR2;
using R2API;
using UnityEngine;
using UnityEngine.Networking;

namespace HornetMod.Survivors.Hornet
{
    public static class HornetHooks
    {
        public static DamageAPI.ModdedDamageType silkGainDamageType; // +1 silk
        public static DamageAPI.ModdedDamageType silkGainDoubleDamageType; // +2 silk
        public static DamageAPI.ModdedDamageType beastLeechDamageType; // 10% life steal

        public static void Init()
        {
            silkGainDamageType = DamageAPI.ReserveDamageType();
            silkGainDoubleDamageType = DamageAPI.ReserveDamageType();
            beastLeechDamageType = DamageAPI.ReserveDamageType();

            On.RoR2.HealthComponent.TakeDamageProcess += HealthComponent_TakeDamageProcess;
            GlobalEventManager.onServerDamageDealt += OnServerDamageDealt;
        }

        public static bool IsHornet(CharacterBody body)
        {
            // The character is identified only by comparing its base name token.
            return body && body.baseNameToken == "ZALRIVO_HORNET_NAME";
        }

        private static void OnServerDamageDealt(DamageReport report)
        {
            if (report == null || report.damageInfo == null || !IsHornet(report.attackerBody)) return;
            var damageInfo = report.damageInfo;
            // The double type wins, so a hit that carries both types grants 2 silk, not 3.
            if (DamageAPI.HasModdedDamageType(damageInfo, silkGainDoubleDamageType))
            {
                HornetSilk.Add(report.attackerBody, 2);
            }
            else if (DamageAPI.HasModdedDamageType(damageInfo, silkGainDamageType))
            {
                HornetSilk.Add(report.attackerBody, HornetStaticValues.silkPerHit);
            }
            if (DamageAPI.HasModdedDamageType(damageInfo, beastLeechDamageType) && report.attackerBody.healthComponent)
            {
                // Heals 10% of the damage actually dealt. For example, a 250 damage hit restores
                // 25 health.
                report.attackerBody.healthComponent.Heal(report.damageDealt * HornetStaticValues.beastLeechFraction, default);
            }
        }

        // Parry: the held stance rejects incoming hits and marks the parry for a short window.
        private static void HealthComponent_TakeDamageProcess(On.RoR2.HealthComponent.orig_TakeDamageProcess orig, HealthComponent self, DamageInfo damageInfo)
        {
            // Runs before orig so the rejected flag is already set when the game resolves the hit.
            // Hits that are already rejected skip the parry check entirely.
            if (NetworkServer.active && self && self.body && damageInfo != null && !damageInfo.rejected)
            {
                TryParry(self, damageInfo);
            }
            orig(self, damageInfo);
            // Runs after orig so the health fraction already includes this hit, and a target
            // killed by it is skipped.
            if (NetworkServer.active && self && self.alive)
            {
                TryBind(self);
            }
        }

        private static void TryParry(HealthComponent self, DamageInfo damageInfo)
        {
            var body = self.body;
            // Any body holding the stance buff can parry, because this method never checks for the
            // character.
            if (!body.HasBuff(HornetBuffs.parryStanceBuff)) return;
            if (damageInfo.attacker == self.gameObject) return;
            // Damage over time, silent and void-death damage go through the stance untouched.
            if ((damageInfo.damageType.damageType & (DamageType.DoT | DamageType.Silent | DamageType.VoidDeath)) != 0) return;

            damageInfo.rejected = true;
            // The buff is only added when it is absent, so repeated parries do not extend the 1
            // second window.
            if (!body.HasBuff(HornetBuffs.parryTriggeredBuff))
            {
                body.AddTimedBuff(HornetBuffs.parryTriggeredBuff, 1f);
            }
            if (HornetAssets.parryEffect)
            {
                EffectManager.SpawnEffect(HornetAssets.parryEffect, new EffectData
                {
                    origin = damageInfo.position,
                    rotation = Util.QuaternionSafeLookRotation(damageInfo.force != Vector3.zero ? damageInfo.force : Random.onUnitSphere)
                }, true);
            }
        }

        // Bind: dropping below 35% health spends 9 silk to heal 40%, at most once per 8s.
        private static void TryBind(HealthComponent self)
        {
            var body = self.body;
            // Checks run in order: cooldown, then health, then cost. Silk is spent only once the
            // first two checks pass.
            if (!IsHornet(body) || body.HasBuff(HornetBuffs.bindCooldownBuff)) return;
            if (self.combinedHealthFraction >= HornetStaticValues.bindHealthThreshold) return;
            // The cap is 9, so Bind needs a full silk count. For example, at 30% health with 9
            // silk, silk drops to 0 and health rises to about 70%.
            if (!HornetSilk.TrySpend(body, HornetStaticValues.silkMax)) return;

            self.HealFraction(HornetStaticValues.bindHealFraction, default);
            body.AddTimedBuff(HornetBuffs.bindCooldownBuff, HornetStaticValues.bindCooldown);
            // Binding lasts 0.6 seconds as a marker, and the 8 second cooldown blocks any new Bind
            // until it expires.
            body.AddTimedBuff(HornetBuffs.bindingBuff, 0.6f);
        }
    }
}
