/*
 * Checks what the plug-in registers at load time, reading everything back from R2API's
 * ContentAddition lists. This covers the single survivor and its body stats, skill families and
 * their variant order, and buffs. It also covers renderer materials, the nail projectile, the
 * spear tracer, the mastery unlockable and the AI master. A second test collects every language
 * token that code reads from this content and requires each to resolve in both English and
 * Brazilian Portuguese. Both tests see the content from the single plug-in load done by Game.
 */
using System.Linq;
using HornetMod.Survivors.Hornet;
using R2API;
using RoR2;
using RoR2.CharacterAI;
using RoR2.Projectile;
using UnityEngine;
using Xunit;

namespace HornetMod.Tests
{
    public class LoadTests : Game
    {
        [Fact]
        public void AwakeRegistersHornetAndAllHerContent()
        {
            // Single also proves that exactly one survivor was added.
            var survivor = ContentAddition.survivors.Single();
            Assert.Same(HornetPrefab, survivor.bodyPrefab);
            Assert.Equal("HornetDisplay", survivor.displayPrefab.name);
            var body = HornetPrefab.GetComponent<CharacterBody>();
            Assert.Equal(("ZALRIVO_HORNET_NAME", "ZALRIVO_HORNET_SUBTITLE"), (body.baseNameToken, body.subtitleNameToken));
            // Base damage 12 is the multiplier behind the crest damage figures in CrestTests; for
            // example, 26.4 is 2.2 times 12.
            Assert.Equal((100f, 1f, 0f, 12f, 8f, 2), (body.maxHealth, body.regen, body.armor, body.damage, body.moveSpeed, body.maxJumpCount));
            // A negative z places the ideal camera position 11 units behind the body.
            Assert.Equal(-11f, HornetPrefab.GetComponent<CameraTargetParams>().cameraParams.data.idealLocalCameraPos.z);

            var skills = body.GetComponent<SkillLocator>();
            Assert.Equal("ZALRIVO_HORNET_PASSIVE_NAME", skills.passiveSkill.skillNameToken);
            // Lists a family's variant skill names in the order they are stored.
            string[] Names(GenericSkill slot) => slot.skillFamily.variants.Select(v => v.skillDef.skillName).ToArray();
            // The seven crest names are built as "Hornet" plus the crest plus "Crest" and must
            // appear in exactly this order.
            Assert.Equal(new[] { "Hunter", "Reaper", "Wanderer", "Beast", "Witch", "Architect", "Shaman" }.Select(c => "Hornet" + c + "Crest"), Names(skills.primary));
            Assert.Equal(new[] { "HornetSilkSpear", "HornetThreadStorm" }, Names(skills.secondary));
            Assert.Equal(new[] { "HornetSilkDash", "HornetClawline" }, Names(skills.utility));
            Assert.Equal(new[] { "HornetCrossStitch", "HornetRuneRage", "HornetPaleNails" }, Names(skills.special));
            // Exactly fifteen entity states are registered.
            Assert.Equal(15, ContentAddition.entityStates.Count);
            Assert.Equal(new[] { "HornetSilkBuff", "HornetParryStanceBuff", "HornetParryTriggeredBuff", "HornetBindCooldownBuff", "HornetBindingBuff" }, ContentAddition.buffs.Select(b => b.name));

            // the five renderer passes, in order: the outline is the last, culled and casting no shadow
            var model = HornetPrefab.GetComponent<ModelLocator>().modelTransform.GetComponent<CharacterModel>();
            Assert.Equal(new[] { "matHornetCloak", "matHornetShell", "matHornetBlack", "matHornetNail", "matHornetOutline" }, model.baseRendererInfos.Select(r => r.defaultMaterial.name));
            // Unity's cull value 0 draws both faces of the first pass, and 2 culls back faces on
            // the outline.
            Assert.Equal((0, 2), (model.baseRendererInfos[0].defaultMaterial.GetInt("_Cull"), model.baseRendererInfos[4].defaultMaterial.GetInt("_Cull")));
            Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.Off, model.baseRendererInfos[4].defaultShadowCastingMode);
            // The model has no item display rules and exactly one skin.
            Assert.Empty(model.itemDisplayRuleSet.keyAssetRuleGroups);
            Assert.Single(model.GetComponent<ModelSkinController>().skins);

            var nail = ContentAddition.projectiles.Single();
            // A speed of 70 over a 4 second lifetime lets a nail travel at most 280 metres before
            // it expires.
            Assert.Equal((70f, 4f), (nail.GetComponent<ProjectileSimple>().desiredForwardSpeed, nail.GetComponent<ProjectileSimple>().lifetime));
            Assert.Equal((60f, 60f), (nail.GetComponent<ProjectileDirectionalTargetFinder>().lookRange, nail.GetComponent<ProjectileDirectionalTargetFinder>().lookCone));
            // The vanilla lunar needle still flies at 120, so configuring the nail left that
            // prefab's speed unchanged.
            Assert.Equal(120f, LegacyResourcesAPI.Load<GameObject>("Prefabs/Projectiles/LunarNeedleProjectile").GetComponent<ProjectileSimple>().desiredForwardSpeed);

            // the spear's tracer runs white to red on a tinted copy of the vanilla material
            var tracer = ContentAddition.effects.Single().GetComponent<LineRenderer>();
            Assert.Equal((HornetAssets.silkWhite, HornetAssets.cloakRed), (tracer.startColor, tracer.endColor));
            Assert.Equal(HornetAssets.silkWhite, tracer.sharedMaterial.GetColor("_TintColor"));
            // The tracer's material differs from the vanilla Huntress tracer's, so the tint was
            // applied to a separate material.
            Assert.NotEqual(tracer.sharedMaterial, LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/Tracers/TracerHuntressSnipe").GetComponent<LineRenderer>().sharedMaterial);

            Assert.Equal("ZALRIVO_HORNET_masteryUnlockable", ContentAddition.unlockables.Single().cachedName);

            var master = ContentAddition.masters.Single();
            Assert.Equal("HornetMonsterMaster", master.name);
            Assert.Same(HornetPrefab, master.GetComponent<CharacterMaster>().bodyPrefab);
            // Sorting the slots means the drivers may come in any order, but there must be exactly
            // one for each of the four slots.
            Assert.Equal(new[] { SkillSlot.Primary, SkillSlot.Secondary, SkillSlot.Utility, SkillSlot.Special }, master.GetComponents<AISkillDriver>().Select(d => d.skillSlot).OrderBy(s => s));
        }

        [Fact]
        public void EveryTokenTheCodeReadsResolvesInEnglishAndPortuguese()
        {
            var body = HornetPrefab.GetComponent<CharacterBody>();
            var skills = body.GetComponent<SkillLocator>();
            // Tokens come from every registered skill def, the body, the passive, the survivor
            // description and the unlockable name. The achievement description is listed by its
            // literal token.
            var tokens = ContentAddition.skillDefs.SelectMany(s => new[] { s.skillNameToken, s.skillDescriptionToken })
                .Concat(new[] { body.baseNameToken, body.subtitleNameToken, skills.passiveSkill.skillNameToken, skills.passiveSkill.skillDescriptionToken })
                .Concat(new[] { ContentAddition.survivors[0].descriptionToken, ContentAddition.unlockables[0].nameToken, "ACHIEVEMENT_ZALRIVO_HORNET_MASTERYACHIEVEMENT_DESCRIPTION" });
            foreach (var token in tokens)
            {
                // The test counts getting the token itself back as a missing string, so inequality
                // shows a translation was found.
                Assert.NotEqual(token, RoR2.Language.GetString(token, "en"));
                Assert.NotEqual(token, RoR2.Language.GetString(token, "pt-BR"));
            }
            // Spot checks actual text, since the loop above only proves that some string exists.
            Assert.Equal("Silk Spear", RoR2.Language.GetString("ZALRIVO_HORNET_SECONDARY_SPEAR_NAME", "en"));
            Assert.Equal("Lança de Seda", RoR2.Language.GetString("ZALRIVO_HORNET_SECONDARY_SPEAR_NAME", "pt-BR"));
            Assert.Equal("Hornet: Maestria", RoR2.Language.GetString(ContentAddition.unlockables[0].nameToken, "pt-BR"));
        }
    }
}
