/*
 * Plays the character's sounds from the mod's sound bank or from vanilla events. Init looks for
 * the bank file in a SoundBanks folder beside the plugin and registers its bytes with SoundAPI. A
 * successful load sets the flag that Play and PlayAttackSpeed check on every call. If Init has not
 * run or the file is missing, every sound uses the fallback table instead.
 */
using RoR2;
using R2API;
using System.IO;
using UnityEngine;

namespace HornetMod.Survivors.Hornet
{
    // Events play from the mod's sound bank when it loads, otherwise a vanilla fallback fires.
    public static class HornetSounds
    {
        public const string BankFileName = "HornetSoundbank.bnk";

        public const string Attack = "Play_Hornet_Attack";
        public const string NeedleSwing = "Play_Hornet_NeedleSwing";
        public const string NeedleHit = "Play_Hornet_NeedleHit";
        public const string Dash = "Play_Hornet_Dash";
        public const string SilkSpear = "Play_Hornet_SilkSpear";
        public const string ThreadStorm = "Play_Hornet_ThreadStorm";
        public const string Parry = "Play_Hornet_Parry";
        public const string ParryClash = "Play_Hornet_ParryClash";
        public const string RuneRage = "Play_Hornet_RuneRage";
        public const string PaleNails = "Play_Hornet_PaleNails";
        public const string Harpoon = "Play_Hornet_Harpoon";
        public const string Bind = "Play_Hornet_Bind";
        public const string SkillVoice = "Play_Hornet_SkillVoice";

        private static bool bankLoaded;

        public static void Init()
        {
            // The path is the plugin's own folder plus SoundBanks/HornetSoundbank.bnk.
            var bankPath = Path.Combine(Path.GetDirectoryName(HornetPlugin.instance.Info.Location), "SoundBanks", BankFileName);
            if (!File.Exists(bankPath))
            {
                Log.Warning("Hornet: " + bankPath + " not found; using vanilla fallback sounds");
                return;
            }
            // The flag is set only after the bytes have been handed to SoundAPI, so an exception
            // while reading leaves it false.
            SoundAPI.SoundBanks.Add(File.ReadAllBytes(bankPath));
            bankLoaded = true;
        }

        public static void Play(string soundEvent, GameObject source)
        {
            // The choice covers the whole bank: either every event uses the mod's name or every
            // event uses its fallback.
            Util.PlaySound(bankLoaded ? soundEvent : Fallback(soundEvent), source);
        }

        public static void PlayAttackSpeed(string soundEvent, GameObject source, float attackSpeed)
        {
            // Makes the same bank-or-fallback choice as Play, with the attack speed passed along.
            Util.PlayAttackSpeedSound(bankLoaded ? soundEvent : Fallback(soundEvent), source, attackSpeed);
        }

        private static string Fallback(string soundEvent)
        {
            switch (soundEvent)
            {
                case NeedleSwing: return "Play_merc_sword_swing";
                case NeedleHit: return "Play_merc_sword_impact";
                case Dash: return "Play_huntress_shift_mini_blink";
                case SilkSpear: return "Play_huntress_R_snipe_shoot";
                case ThreadStorm: return "Play_merc_m2_uppercut";
                case Parry: return "Play_item_proc_bear";
                case ParryClash: return "Play_merc_R_slicingBlades_flight";
                case RuneRage: return "Play_mage_R_lightningBlast";
                case PaleNails: return "Play_lunar_wisp_attack2_launch";
                case Harpoon: return "Play_loader_m1_shoot";
                case Bind: return "Play_item_proc_TPhealingNova";
                // Attack, SkillVoice and any unlisted name fall to this case, so without the bank
                // none of them maps to a vanilla event.
                default: return "";
            }
        }
    }
}
