using UnityEngine;
using Clatter.Core;
using Clatter.Unity;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Add materials to the object for audio synthesis.
    /// </summary>
    public class ClatterizeRobotJoint : RobotJointCommand
    {
        /// <summary>
        /// The impact material.
        /// </summary>
        public ImpactMaterialUnsized impact_material;
        /// <summary>
        /// Defines the object's shape, which captures its resonance.
        /// </summary>
        public int size;
        /// <summary>
        /// Amplitude of the synthesized sounds. Can be higher than 1!
        /// </summary>
        public float amp;
        /// <summary>
        /// Resonant frequency tendency of the object.
        /// </summary>
		public float resonance;
        /// <summary>
        /// If true, use the assigned scrape material.
        /// </summary>
        public bool has_scrape_material;
        /// <summary>
        /// Scrape material for roughness.
        /// </summary>
		public ScrapeMaterial scrape_material = ScrapeMaterial.ceramic;
        /// <summary>
        /// If true, set the fake mass.
        /// </summary>
        public bool set_fake_mass;
        /// <summary>
        /// Fake mass, useful for extremely light or heavy objects.
        /// </summary>
		public float fake_mass;

        /// <summary>
        /// Reuses the joint's ClatterObject, so sending this twice to one joint updates it.
        /// </summary>
        protected override void DoArticulationBody(CachedArticulationBody cab)
        {
            ClatterObject clatter_object = cab.go.GetOrAddComponent<ClatterObject>();
            clatter_object.impactMaterial = impact_material;
            // Auto sizing is turned off so that the size sent with the command is kept.
            clatter_object.autoSetSize = false;
            clatter_object.size = size;
            clatter_object.hasScrapeMaterial = has_scrape_material;
            clatter_object.scrapeMaterial = scrape_material;
            clatter_object.physicMaterialMode = PhysicMaterialMode.useSharedPhysic;
            clatter_object.amp = amp;
            clatter_object.resonance = resonance;
            // Without set_fake_mass the mass mode is set back to the component's default, and
            // fake_mass is ignored.
            if (set_fake_mass)
            {
                clatter_object.massMode = MassMode.useFakeMass;
                clatter_object.fakeMass = fake_mass;
            }
            else
                clatter_object.massMode = default;
        }
    }
}
