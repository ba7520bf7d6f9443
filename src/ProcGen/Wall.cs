using UnityEngine;

namespace ProcGen
{
    /// <summary>
    /// A wall section of a procedurally generated room; it sets the look of all its renderers.
    /// </summary>
    public class Wall : MonoBehaviour
    {
        public void SetColor(Color color)
        {
            foreach (Renderer r in GetComponentsInChildren<Renderer>())
            {
                foreach (Material m in r.materials)
                {
                    m.SetColor("_Color", color);
                }
            }
        }

        /// <summary>
        /// Destroys each renderer's own materials and gives every slot the new material.
        /// </summary>
        public void SetMaterial(Material material)
        {
            foreach (Renderer r in GetComponentsInChildren<Renderer>())
            {
                Material[] mats = r.materials;
                for (int i = 0; i < mats.Length; i++)
                {
                    Destroy(mats[i]);
                    mats[i] = material;
                }
                r.materials = mats;
            }
        }

        public void SetScale(Vector3 scale)
        {
            transform.localScale = scale;
        }

        public void SetTextureScale(Vector2 scale)
        {
            foreach (Renderer r in GetComponentsInChildren<Renderer>())
            {
                foreach (Material m in r.materials)
                {
                    m.mainTextureScale = scale;
                }
            }
        }
    }
}
