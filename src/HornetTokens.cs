/*
 * Registers every display string for the Hornet survivor under keys built from HORNET_PREFIX. Each
 * string has an English and a pt-BR text, both supplied through Add. Skill numbers come from
 * HornetStaticValues through Pct, so the descriptions follow the coefficients, while a few figures
 * such as the silk cost and hit counts are typed in as text. Crest adds the shared pogo sentence
 * to each primary, and the key forms match those that HornetSurvivor builds for its skill defs.
 * HornetSurvivor.InitializeCharacter reaches this code through Init.
 */
using R2API;
using System;

namespace HornetMod.Survivors.Hornet
{
    // every language token the mod defines, in one place, with both translations side by side
    // (currently English + Brazilian Portuguese)
    public static class HornetTokens
    {
        /// <summary>
        /// Entry point used by HornetSurvivor.InitializeCharacter.
        /// </summary>
        public static void Init()
        {
            AddHornetTokens();
        }

        // one call registers a token in every language the mod ships
        private static void Add(string token, string english, string portuguese)
        {
            // The English text goes through the mod's Language module, and the Portuguese text
            // goes through R2API's LanguageAPI under the "pt-BR" language.
            Modules.Language.Add(token, english);
            LanguageAPI.Add(token, portuguese, "pt-BR");
        }

        // coefficient -> display percent ("0.8" -> "80%")
        private static string Pct(float coefficient) => $"{Math.Round(100f * coefficient)}%";

        // silk cost lines, shared by every silk-using skill description
        private static string SilkEn => $"Costs <style=cIsUtility>4 silk</style>.";
        /// <summary>
        /// The cost "4" is literal text in both languages. As expression-bodied properties, these
        /// build the string on every read.
        /// </summary>
        private static string SilkPt => $"Custa <style=cIsUtility>4 de seda</style>.";

        // one crest token pair, so every weapon gets the same "Look down to pogo" hint
        private static void Crest(string key, string nameEn, string namePt, string descEn, string descPt)
        {
            // For key "HUNTER" this writes "ZALRIVO_HORNET_PRIMARY_HUNTER_NAME" and
            // "..._DESCRIPTION". CreateCrest uppercases its key, so the key here must already be
            // uppercase.
            const string prefix = HornetSurvivor.HORNET_PREFIX;
            Add(prefix + "PRIMARY_" + key + "_NAME", nameEn, namePt);
            // The pogo sentence is appended after a single space, so each description should end
            // with its own full stop.
            Add(prefix + "PRIMARY_" + key + "_DESCRIPTION",
                descEn + " Look down in the air to <style=cIsUtility>pogo</style> off enemies.",
                descPt + " Olhe para baixo no ar para dar <style=cIsUtility>pogo</style> nos inimigos.");
        }

        public static void AddHornetTokens()
        {
            // Every token below starts with this prefix, the same one the skill defs use.
            const string prefix = HornetSurvivor.HORNET_PREFIX;

            // character name and title
            Add(prefix + "NAME", "Hornet", "Hornet");
            // The English and Portuguese texts differ here, but the name above is the same in
            // both.
            Add(prefix + "SUBTITLE", "Princess-Protector of Hallownest", "Princesa-Protetora de Hallownest");

            // stats panel description
            Add(prefix + "DESCRIPTION",
                "Hornet is a swift hunter who weaves silk into deadly arts." +
                "<color=#CCD3E0>" + Environment.NewLine + Environment.NewLine +
                "< ! > Needle hits fill your Silk Spool - Silk Skills spend it." + Environment.NewLine + Environment.NewLine +
                "< ! > Look down while airborne to pogo: each bounce restores your jumps." + Environment.NewLine + Environment.NewLine +
                "< ! > Silk Dash has no cooldown. Chain it in any direction." + Environment.NewLine + Environment.NewLine +
                "< ! > Crests reshape your needle: pick the one that fits your run." + Environment.NewLine + Environment.NewLine,
                "Hornet é uma caçadora veloz que tece seda em artes mortais." +
                "<color=#CCD3E0>" + Environment.NewLine + Environment.NewLine +
                "< ! > Golpes de agulha enchem seu Carretel de Seda - as Habilidades de Seda o consomem." + Environment.NewLine + Environment.NewLine +
                "< ! > Olhe para baixo no ar para dar pogo: cada quique restaura seus pulos." + Environment.NewLine + Environment.NewLine +
                "< ! > O Dash de Seda não tem recarga. Encadeie em qualquer direção." + Environment.NewLine + Environment.NewLine +
                "< ! > Os Brasões mudam sua agulha: escolha o que combina com sua run." + Environment.NewLine + Environment.NewLine);

            // lore / outro
            Add(prefix + "LORE", "\"Shaw!\"", "\"Shaw!\"");
            // The flavor and failure lines share the same "..and so she" opening in English.
            Add(prefix + "OUTRO_FLAVOR", "..and so she left, her song still unfinished.", "..e assim ela partiu, sua canção ainda inacabada.");
            // Shown when the run ends in failure.
            Add(prefix + "OUTRO_FAILURE", "..and so she fell, her thread cut short.", "..e assim ela caiu, seu fio cortado cedo demais.");

            // mastery skin
            Add(prefix + "MASTERY_SKIN_NAME", "Alternate", "Alternativa");

            // passive
            Add(prefix + "PASSIVE_NAME", "Silk Spool", "Carretel de Seda");
            // Pct turns the coefficients into percents. A threshold of 0.25 would read "25%", and
            // with Math.Round rounding midpoints to even, 0.125 reads "12%". The spool cap of 9 is
            // literal text.
            Add(prefix + "PASSIVE_DESCRIPTION",
                $"Needle hits weave <style=cIsUtility>silk</style> (max 9). Silk Skills spend it. " +
                $"With a full spool, dropping below <style=cIsHealth>{Pct(HornetStaticValues.bindHealthThreshold)} health</style> " +
                $"<style=cIsHealing>Binds</style>, consuming all silk to heal " +
                $"<style=cIsHealing>{Pct(HornetStaticValues.bindHealFraction)} max health</style>.",
                $"Golpes de agulha tecem <style=cIsUtility>seda</style> (máx 9). As Habilidades de Seda a consomem. " +
                $"Com o carretel cheio, cair abaixo de <style=cIsHealth>{Pct(HornetStaticValues.bindHealthThreshold)} de vida</style> " +
                $"faz Hornet <style=cIsHealing>Atar</style>, consumindo toda a seda para curar " +
                $"<style=cIsHealing>{Pct(HornetStaticValues.bindHealFraction)} da vida máxima</style>.");

            // primaries - crests
            Crest("HUNTER", "Hunter Crest", "Brasão do Caçador",
                "Slash with the needle for <style=cIsDamage>" + Pct(HornetStaticValues.hunterDamageCoefficient) + " damage</style>.",
                "Golpeia com a agulha causando <style=cIsDamage>" + Pct(HornetStaticValues.hunterDamageCoefficient) + " de dano</style>.");

            // The "double silk" claim is text only; the amount is not read from a value.
            Crest("REAPER", "Reaper Crest", "Brasão do Ceifador",
                "Swing a wide, slow scythe arc for <style=cIsDamage>" + Pct(HornetStaticValues.reaperDamageCoefficient) + " damage</style>. Hits weave <style=cIsUtility>double silk</style>.",
                "Desfere um arco de foice amplo e lento causando <style=cIsDamage>" + Pct(HornetStaticValues.reaperDamageCoefficient) + " de dano</style>. Acertos tecem <style=cIsUtility>seda em dobro</style>.");

            // The damage comes from a coefficient, but the "+25%" crit chance is literal text.
            Crest("WANDERER", "Wanderer Crest", "Brasão do Andarilho",
                $"Rapid short stabs for <style=cIsDamage>{Pct(HornetStaticValues.wandererDamageCoefficient)} damage</style> with <style=cIsDamage>+25% critical chance</style>.",
                $"Estocadas curtas e rápidas causando <style=cIsDamage>{Pct(HornetStaticValues.wandererDamageCoefficient)} de dano</style> com <style=cIsDamage>+25% de chance crítica</style>.");

            // Two values are formatted here, the damage coefficient and the leech fraction, each
            // through Pct.
            Crest("BEAST", "Beast Crest", "Brasão da Fera",
                "Savage claws for <style=cIsDamage>" + Pct(HornetStaticValues.beastDamageCoefficient) + " damage</style>, <style=cIsHealing>healing " +
                Pct(HornetStaticValues.beastLeechFraction) + " of damage dealt</style>.",
                "Garras selvagens causando <style=cIsDamage>" + Pct(HornetStaticValues.beastDamageCoefficient) + " de dano</style>, <style=cIsHealing>curando " +
                Pct(HornetStaticValues.beastLeechFraction) + " do dano causado</style>.");

            // Only the damage number is taken from HornetStaticValues.
            Crest("WITCH", "Witch Crest", "Brasão da Bruxa",
                "Lash a long silk whip for <style=cIsDamage>" + Pct(HornetStaticValues.witchDamageCoefficient) + " damage</style>.",
                "Chicoteia com um longo laço de seda causando <style=cIsDamage>" + Pct(HornetStaticValues.witchDamageCoefficient) + " de dano</style>.");

            // "3 times" is literal; the per-hit damage comes from architectDamageCoefficient.
            Crest("ARCHITECT", "Architect Crest", "Brasão do Arquiteto",
                $"Drill forward, hitting <style=cIsDamage>3 times</style> for <style=cIsDamage>{Pct(HornetStaticValues.architectDamageCoefficient)} damage</style> each.",
                $"Perfura à frente, acertando <style=cIsDamage>3 vezes</style> com <style=cIsDamage>{Pct(HornetStaticValues.architectDamageCoefficient)} de dano</style> cada.");

            // The "+" is typed before Pct's output, so a bonus of 0.2 would read "+20%".
            Crest("SHAMAN", "Shaman Crest", "Brasão do Xamã",
                "Slash for <style=cIsDamage>" + Pct(HornetStaticValues.shamanDamageCoefficient) + " damage</style>. While equipped, Silk Skills deal <style=cIsDamage>+" +
                Pct(HornetStaticValues.shamanSilkSkillBonus) + " damage</style>.",
                "Golpeia causando <style=cIsDamage>" + Pct(HornetStaticValues.shamanDamageCoefficient) + " de dano</style>. Equipado, as Habilidades de Seda causam <style=cIsDamage>+" +
                Pct(HornetStaticValues.shamanSilkSkillBonus) + " de dano</style>.");

            // spear
            Add(prefix + "SECONDARY_SPEAR_NAME", "Silk Spear", "Lança de Seda");
            // The key matches CreateSilkSkill's tokenKey "SECONDARY_SPEAR" plus "_NAME" or
            // "_DESCRIPTION". Every silk description opens with the shared cost sentence.
            Add(prefix + "SECONDARY_SPEAR_DESCRIPTION",
                SilkEn + " Hurl the needle in a <style=cIsDamage>piercing</style> line for <style=cIsDamage>" +
                Pct(HornetStaticValues.silkSpearDamageCoefficient) + " damage</style>.",
                SilkPt + " Arremessa a agulha em linha <style=cIsDamage>perfurante</style> causando <style=cIsDamage>" +
                Pct(HornetStaticValues.silkSpearDamageCoefficient) + " de dano</style>.");

            // storm
            Add(prefix + "SECONDARY_STORM_NAME", "Thread Storm", "Tempestade de Fios");
            // The key is "SECONDARY_STORM", the same tokenKey the Thread Storm skill def passes.
            Add(prefix + "SECONDARY_STORM_DESCRIPTION",
                SilkEn + " Spin a storm of silk around you, hitting repeatedly for <style=cIsDamage>" +
                Pct(HornetStaticValues.threadStormDamageCoefficient) + " damage</style>. Hold to extend it.",
                SilkPt + " Gira uma tempestade de seda ao seu redor, acertando repetidamente com <style=cIsDamage>" +
                Pct(HornetStaticValues.threadStormDamageCoefficient) + " de dano</style>. Segure para prolongar.");

            // utilities
            Add(prefix + "UTILITY_DASH_NAME", "Silk Dash", "Dash de Seda");
            // The dash description has no cost sentence, since the dash is built with a plain
            // skill def rather than CreateSilkSkill.
            Add(prefix + "UTILITY_DASH_DESCRIPTION",
                "<style=cIsUtility>No cooldown.</style> Dash in any direction. In the air, dash where you aim.",
                "<style=cIsUtility>Sem recarga.</style> Avança em qualquer direção. No ar, avança para onde você mira.");

            // Clawline's tokens use "UTILITY_HARPOON", the keys set on its skill def.
            Add(prefix + "UTILITY_HARPOON_NAME", "Clawline", "Garra-Linha");
            // Only the arrival damage number is taken from HornetStaticValues.
            Add(prefix + "UTILITY_HARPOON_DESCRIPTION",
                "Fire a harpoon and reel yourself to it, striking nearby enemies for <style=cIsDamage>" +
                Pct(HornetStaticValues.harpoonDamageCoefficient) + " damage</style> on arrival.",
                "Dispara um arpão e se puxa até ele, golpeando inimigos próximos com <style=cIsDamage>" +
                Pct(HornetStaticValues.harpoonDamageCoefficient) + " de dano</style> ao chegar.");

            // specials
            Add(prefix + "SPECIAL_CROSS_NAME", "Cross Stitch", "Ponto Cruz");
            // The damage is the literal 4.5f rather than a static value. Pct gives "450%", so the
            // text reads "2x450%".
            Add(prefix + "SPECIAL_CROSS_DESCRIPTION",
                SilkEn + " Take a parry stance. <style=cIsUtility>Parrying</style> a hit unleashes an invulnerable stitching dash that <style=cIsDamage>stuns</style> for <style=cIsDamage>2x" +
                Pct(4.5f) + " damage</style>.",
                SilkPt + " Assume postura de aparo. <style=cIsUtility>Aparar</style> um golpe libera um avanço costurado invulnerável que <style=cIsDamage>atordoa</style> e causa <style=cIsDamage>2x" +
                Pct(4.5f) + " de dano</style>.");

            // The keys match the "SPECIAL_RUNE" tokenKey used for Rune Rage.
            Add(prefix + "SPECIAL_RUNE_NAME", "Rune Rage", "Fúria Rúnica");
            // The wave count of 3 is literal, and the per-blast damage is taken from
            // runeRageDamageCoefficient.
            Add(prefix + "SPECIAL_RUNE_DESCRIPTION",
                $"{SilkEn} Erupt 3 waves of silk runes around you, each blast dealing <style=cIsDamage>{Pct(HornetStaticValues.runeRageDamageCoefficient)} damage</style>.",
                $"{SilkPt} Faz 3 ondas de runas de seda explodirem ao seu redor, cada explosão causando <style=cIsDamage>{Pct(HornetStaticValues.runeRageDamageCoefficient)} de dano</style>.");

            // The keys match the "SPECIAL_NAILS" tokenKey used for Pale Nails.
            Add(prefix + "SPECIAL_NAILS_NAME", "Pale Nails", "Pregos Pálidos");
            // The nail count of 3 is literal, and the per-nail damage is taken from
            // paleNailsDamageCoefficient.
            Add(prefix + "SPECIAL_NAILS_DESCRIPTION",
                $"{SilkEn} Summon 3 <style=cIsUtility>homing</style> nails for <style=cIsDamage>{Pct(HornetStaticValues.paleNailsDamageCoefficient)} damage</style> each.",
                $"{SilkPt} Invoca 3 pregos <style=cIsUtility>teleguiados</style> que causam <style=cIsDamage>{Pct(HornetStaticValues.paleNailsDamageCoefficient)} de dano</style> cada.");

            // mastery achievement description
            Add(Modules.Tokens.GetAchievementNameToken(prefix + "masteryAchievement"),
                "Hornet: Mastery", "Hornet: Maestria");
            // The name is built from the same prefix + "masteryAchievement" string that
            // HornetUnlockables passes to GetAchievementNameToken, so the unlockable's name
            // resolves to the text registered here.
            Add(Modules.Tokens.GetAchievementDescriptionToken(prefix + "masteryAchievement"),
                "As Hornet, beat the game or obliterate on Monsoon.",
                "Como Hornet, vença o jogo ou se oblitere no Monção.");
        }
    }
}
