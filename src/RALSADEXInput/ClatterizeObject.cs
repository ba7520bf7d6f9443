using UnityEngine;
using RALSADEX;
using Clatter.Core;
using Clatter.Unity;

namespace RALSADEXInput
{
    /// <summary>
    /// Add a Clatterize impact sound-generation script. Set other Clatterize-related parameters.
    /// </summary>
    public class ClatterizeObject : ObjectCommand
    {
        // The impact material type.
        public ImpactMaterialUnsized impact_material;

        // Defines the resonant frequency of the object if it's hit with 1 N * s of force.
        public int size;
        // The base sound-level of impact events. Decibels re 1 m.
        public float amp;
        // A property of the object; how long its sound resonates after an impact.
        public float resonance;
        // The scrape material type.
        public ScrapeMaterial scrape_material = ScrapeMaterial.Generic;

        // If true, this object generates scrape sounds. Adds a MaterialListener child object to the Clatter game object.
        public bool has_scrape_material;

        // If true, this object has a fake mass. Otherwise, the mass is automatically generated based on volume * density (similar to Rigidbodies).
        public bool set_fake_mass;
        // This object's fake mass in kilograms.
        public float fake_mass;

        /// <summary>
        /// Adds or reuses the Clatter component, so a second call reconfigures the same object.
        /// </summary>
        protected override void DoObject(CachedObject co)
        {
            // Create the Clatter object.
            var o = co.go.GetOrAddComponent<ClatterObject>();

            // Set the impact material.
            o.impactMaterial = impact_material;

            // Set the resonant frequency.
            o.autoSetSize = false;
            o.size = size;

            // Add a scrape material if applicable.
            o.hasScrapeMaterial = has_scrape_material;
            o.scrapeMaterial = scrape_material;

            // Set the physic material based on the model's mass/size ratio.
            o.physicMaterialMode = PhysicMaterialMode.MatchToMass;

            // Set loudness and resonance parameters.
            o.amp = amp;
            o.resonance = resonance;

            // Set the fake mass if applicable; otherwise go back to the component's default, automatic mass.
            if (set_fake_mass)
            {
                o.massMode = MassMode.Fake;
                o.fakeMass = fake_mass;
            }
            else
                o.massMode = default;
        }
    }
}
