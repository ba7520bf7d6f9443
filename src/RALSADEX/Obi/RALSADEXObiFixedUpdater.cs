/*
 * Drives Obi simulation with fixed steps that are split into substeps, and interpolates the
 * rendered state every frame. Update adds each frame's deltaTime to accumulatedTime and Step
 * subtracts one fixedDeltaTime. The accumulator stays balanced only if Step runs once per fixed
 * tick, and this class has no call to it.
 */
using System;
using Obi;
using UnityEngine;

namespace RALSADEX.Obi
{
    [ExecuteInEditMode]
    public class RALSADEXObiFixedUpdater : ObiUpdater
    {
        /// <summary>
        /// Amount of substeps performedper FixedUpdate. Increasing the amount of substeps greatly improves accuracy and convergence speed.
        /// </summary>
        [Tooltip("Amount of substeps performed per FixedUpdate. Increasing the amount of substeps greatly improves accuracy and convergence speed.")]
        public int substeps = 1;

        [NonSerialized] float accumulatedTime;

        void OnValidate()
        {
            // Keeps substeps at 1 or more, so the division in Step never divides by zero.
            substeps = Mathf.Max(1, substeps);
        }

        void OnEnable()
        {
            accumulatedTime = 0;
        }

        public void Step()
        {
            ObiProfiler.EnableProfiler();

            PrepareFrame();

            BeginStep(Time.fixedDeltaTime);

            // With fixedDeltaTime 0.02 and 4 substeps, each substep is 0.005 s, and the third
            // argument counts down 4, 3, 2, 1.
            float substepTime = Time.fixedDeltaTime / substeps;

            for (int i = 0; i < substeps; ++i)
            {
                Substep(Time.fixedDeltaTime, substepTime, substeps - i);
            }

            EndStep(substepTime);

            ObiProfiler.DisableProfiler();

            accumulatedTime -= Time.fixedDeltaTime;
        }

        void Update()
        {
            ObiProfiler.EnableProfiler();

            // Interpolation uses the time accumulated before this frame's deltaTime is added.
            Interpolate(Time.fixedDeltaTime, accumulatedTime);

            ObiProfiler.DisableProfiler();

            accumulatedTime += Time.deltaTime;
        }
    }
}
