// Does the host's part: creates the plug-in the way BepInEx does, then prints what the game now holds.
using System;
using System.Linq;
using HornetMod;
using R2API;
using RoR2;
using UnityEngine;

// Resolves a token to its English text, so the printout shows names rather than token keys.
static string Text(string token) => RoR2.Language.GetString(token, "en");

// Adding the component makes Unity run HornetPlugin.Awake, which registers the mod's content with
// ContentAddition; the loops below only read what that call left there.
new GameObject("BepInEx_Manager").AddComponent<HornetPlugin>();

// Each registered survivor points at its body prefab, whose CharacterBody Prefabs.CreateBodyPrefab
// filled from BodyInfo.
foreach (SurvivorDef survivor in ContentAddition.survivors)
{
    CharacterBody body = survivor.bodyPrefab.GetComponent<CharacterBody>();
    Console.WriteLine($"Survivor {survivor.bodyPrefab.name}: {Text(body.baseNameToken)}, {Text(body.subtitleNameToken)}");
    Console.WriteLine($"  max health {body.maxHealth}, regen {body.regen}, armor {body.armor}, damage {body.damage}, move speed {body.moveSpeed}, jumps {body.maxJumpCount}");

    SkillLocator skills = body.GetComponent<SkillLocator>();
    Console.WriteLine($"  passive: {Text(skills.passiveSkill.skillNameToken)}");
    // For each slot, every variant in its family is printed in the order it was appended.
    foreach (GenericSkill slot in new[] { skills.primary, skills.secondary, skills.utility, skills.special })
    {
        Console.WriteLine($"  {slot.skillName}: {string.Join(", ", slot.skillFamily.variants.Select(v => Text(v.skillDef.skillNameToken)))}");
    }
}

foreach (GameObject master in ContentAddition.masters)
{
    Console.WriteLine($"Master {master.name}, body {master.GetComponent<CharacterMaster>().bodyPrefab.name}");
}

Console.WriteLine("Buffs: " + string.Join(", ", ContentAddition.buffs.Select(buff => buff.name)));

foreach (GameObject projectile in ContentAddition.projectiles)
{
    // Flight values come from each registered projectile's ProjectileSimple component.
    var flight = projectile.GetComponent<RoR2.Projectile.ProjectileSimple>();
    Console.WriteLine($"Projectile {projectile.name}: speed {flight.desiredForwardSpeed}, lifetime {flight.lifetime}");
}
