// Stands in for Clatter (impact and scrape sound synthesis): the materials and the per-object settings that the project sets.
using Clatter.Core;
using UnityEngine;

namespace Clatter.Core
{
    // The project's own material kinds, named as the callers name them.
    public enum ImpactMaterialUnsized { ceramic, concrete, wood, plastic, metal, stone, fabric, leather, rubber, paper, organic, glass }

    public enum ScrapeMaterial { ceramic, concrete, wood, plastic, metal, stone, fabric, leather, rubber, paper, organic, glass, Generic }
}

namespace Clatter.Unity
{
    // The two callers name the modes in two styles; both names are here, one value for one meaning.
    public enum MassMode { Fake = 1, useFakeMass = Fake }

    public enum PhysicMaterialMode { MatchToMass = 1, useSharedPhysic = 2 }

    public class ClatterObject : MonoBehaviour
    {
        public ImpactMaterialUnsized impactMaterial;
        public bool autoSetSize = true;
        public int size;
        public bool hasScrapeMaterial;
        public ScrapeMaterial scrapeMaterial;
        public PhysicMaterialMode physicMaterialMode;
        public float amp;
        public float resonance;
        public MassMode massMode;
        public float fakeMass;
    }
}
