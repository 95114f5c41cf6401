/*
 * Bundles per-crest attack settings in a mutable struct; assigning or passing one copies all
 * fields, so editing a copy leaves the original unchanged.
 */
using EntityStates;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace HornetMod.Survivors.Hornet.SkillStates {
    public struct CrestProfile {
        public float damageCoefficient;
        public float baseDuration;
        public string hitboxGroup;
        public int hits;
        public bool doubleSilk;
        public bool leech;
        public float bonusCrit;
        public bool wideSwing;
    }
}
