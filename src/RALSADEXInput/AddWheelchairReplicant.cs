using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Adds a wheelchair replicant and re-binds every mesh material to the shader found under that
    /// shader's own name.
    /// </summary>
    public class AddWheelchairReplicant : AddHumanoidCommand<CachedWheelchairReplicant>
    {
        protected override void EndHumanoid(GameObject obj)
        {
            foreach (MeshRenderer r in obj.GetComponentsInChildren<MeshRenderer>())
            {
                // sharedMaterials are the shared assets, so the re-bound shaders affect every user
                // of these materials; empty slots are skipped.
                Material[] materials = r.sharedMaterials;

                foreach (Material mat in materials)
                {
                    if (mat == null)
                    {
                        continue;
                    }

                    mat.shader = Shader.Find(mat.shader.name);
                }
            }
        }
    }
}
