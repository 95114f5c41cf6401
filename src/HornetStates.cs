/*
 * Registers every skill state type with the mod's content module so the game can create those
 * states by type. The list covers the seven crest slashes and the special states. It includes
 * CrossStitchCounter, which CrossStitch switches into when the parry buff appears rather than
 * being named by a skill def.
 */
using EntityStates;
using R2API;
using UnityEngine;
using HornetMod.Modules;
using HornetMod.Survivors.Hornet.SkillStates;
using HornetMod.Survivors.Hornet.Components;

namespace HornetMod.Survivors.Hornet
{
    public static class HornetStates
    {
        /// <summary>
        /// Runs from HornetSurvivor.InitializeCharacter, after base.InitializeCharacter and before
        /// InitializeSkills.
        /// </summary>
        public static void Init()
        {
            // basic slashes
            Content.AddEntityState(typeof(HunterSlash));
            Content.AddEntityState(typeof(ReaperSlash));
            Content.AddEntityState(typeof(WandererSlash));
            Content.AddEntityState(typeof(BeastSlash));
            Content.AddEntityState(typeof(WitchSlash));
            Content.AddEntityState(typeof(ArchitectSlash));
            Content.AddEntityState(typeof(ShamanSlash));

            // special attacks
            Content.AddEntityState(typeof(SilkSpear));
            Content.AddEntityState(typeof(ThreadStorm));
            Content.AddEntityState(typeof(SilkDash));
            Content.AddEntityState(typeof(HarpoonDash));
            Content.AddEntityState(typeof(CrossStitch));
            Content.AddEntityState(typeof(CrossStitchCounter));
            Content.AddEntityState(typeof(RuneRage));
            Content.AddEntityState(typeof(PaleNails));
        }
    }
}
