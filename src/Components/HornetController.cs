/*
 * Watches the body every physics step and reacts once when the binding buff appears. On that first
 * step it plays the bind sound and, if a model Animator exists, cross-fades into the Bind clip on
 * the gesture layer.
 */
using UnityEngine;
using UnityEngine.Networking;
using HornetMod.Survivors.Hornet;
using EntityStates;
using UnityEngine.AddressableAssets;
using R2API;
using RoR2;
using RoR2.Projectile;

namespace HornetMod.Survivors.Hornet.Components
{
    // When the body gains the binding buff, play the bind sound and cross-fade the
    // Bind clip on the gesture layer.
    public class HornetController : MonoBehaviour
    {
        private CharacterBody body;
        /// <summary>
        /// Holds the previous step's buff state. Comparing it with the current one makes the sound
        /// and clip fire only on the step the buff goes from absent to present, not on every step
        /// it stays.
        /// </summary>
        private bool wasBinding;
        private void Awake()
        {
            body = GetComponent<CharacterBody>();
        }
        private void FixedUpdate()
        {
            if (!body)
            {
                return;
            }
            var bound = body.HasBuff(HornetBuffs.bindingBuff);
            if (bound && !wasBinding)
            {
                HornetSounds.Play("Play_Hornet_Bind", this.gameObject);
                var animator = body.modelLocator && body.modelLocator.modelTransform
                    ? body.modelLocator.modelTransform.GetComponent<Animator>() : null;
                if (animator)
                {
                    animator.CrossFadeInFixedTime("Bind", 0.05f, animator.GetLayerIndex("Gesture, Override"));
                }
            }
            // Updated on every step, so losing the buff and then regaining it triggers the
            // reaction again.
            wasBinding = bound;
        }
    }
}
