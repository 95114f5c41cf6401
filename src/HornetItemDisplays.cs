/*
 * Hands the shared display base an override that leaves the rule list unchanged, so no item rules
 * are added here.
 */
using RoR2;
using System.Collections.Generic;
using UnityEngine;

namespace HornetMod.Survivors.Hornet
{
    public class HornetItemDisplays : Modules.Characters.ItemDisplaysBase
    {
        protected override void SetItemDisplayRules(List<ItemDisplayRuleSet.KeyAssetRuleGroup> itemDisplayRules)
        {
        }
    }
}
