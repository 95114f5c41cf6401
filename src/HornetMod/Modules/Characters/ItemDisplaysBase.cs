/*
 * Lets each character list its item display rules into a fresh list, which is then written to a
 * rule set as an array.
 */
using System.Collections.Generic;
using RoR2;

namespace HornetMod.Modules.Characters
{
    public abstract class ItemDisplaysBase
    {
        // fills the model's rule set with the rules the character lists
        public void SetItemDisplays(ItemDisplayRuleSet itemDisplayRuleSet)
        {
            List<ItemDisplayRuleSet.KeyAssetRuleGroup> itemDisplayRules = new List<ItemDisplayRuleSet.KeyAssetRuleGroup>();

            SetItemDisplayRules(itemDisplayRules);

            // The array replaces any groups the rule set held; an empty list leaves it with none.
            itemDisplayRuleSet.keyAssetRuleGroups = itemDisplayRules.ToArray();
        }

        protected abstract void SetItemDisplayRules(List<ItemDisplayRuleSet.KeyAssetRuleGroup> itemDisplayRules);
    }
}
