// Stands in for Clatter (impact and scrape sound synthesis): the materials, the per-object settings, and a plain impact sound at each collision.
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

        private AudioSource source;

        private void Awake()
        {
            source = gameObject.AddComponent<AudioSource>();
        }

        // A decaying tone: amp scales it, a larger size lowers it, resonance lengthens it.
        private void OnCollisionEnter(Collision collision)
        {
            const int rate = 44100;
            float speed = Mathf.Min(1f, collision.relativeVelocity.magnitude + 0.1f);
            float pitch = 1200f / (1 + size), decay = 0.05f + resonance;
            float[] data = new float[rate];
            for (int i = 0; i < data.Length; i++)
            {
                float t = i / (float)rate;
                data[i] = amp * speed * Mathf.Exp(-t / decay) * Mathf.Sin(2 * Mathf.PI * pitch * t);
            }
            source.clip = AudioClip.Create("impact", data.Length, 1, rate, false);
            source.clip.SetData(data, 0);
            source.Play();
        }
    }
}
