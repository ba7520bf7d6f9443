// Stands in for NVIDIA Flex: the components that draw an actor's particles: cloth deformation, fluid renderer, soft-body skinning.
using System.Linq;
using UnityEngine;

namespace NVIDIA.Flex
{
    // Moves the cloth mesh's vertices to the cloth actor's particles, one particle per vertex.
    public class FlexClothDeformation : MonoBehaviour
    {
        private void LateUpdate()
        {
            var actor = GetComponent<FlexClothActor>();
            var filter = GetComponent<MeshFilter>();
            if (!actor || !filter || filter.sharedMesh == null || filter.sharedMesh.vertices.Length != actor.particles.Length) return;
            var mesh = filter.mesh;
            mesh.vertices = actor.particles.Select(p => transform.InverseTransformPoint(p)).ToArray();
            mesh.RecalculateBounds();
        }
    }

    // Fluid surfaces draw nothing in the stand-in's blank renders.
    public class FlexFluidRenderer : MonoBehaviour { }

    // Binds each vertex of the skinned mesh to its nearest particle; the vertex then moves as that particle does.
    public class FlexSoftSkinning : MonoBehaviour
    {
        public float SkinningFalloff { get; set; } = 1;

        private Mesh mesh;
        private Vector3[] rest;
        private int[] bones;
        private Vector3[] anchors;

        public void Create()
        {
            var actor = GetComponent<FlexActor>();
            var skin = GetComponent<SkinnedMeshRenderer>();
            if (!actor || !skin || skin.sharedMesh == null || actor.particles.Length == 0) return;
            mesh = skin.sharedMesh;
            rest = mesh.vertices;
            var local = actor.particles.Select(Local).ToArray();
            bones = rest.Select(v => Enumerable.Range(0, local.Length).OrderBy(i => (local[i] - v).sqrMagnitude).First()).ToArray();
            anchors = bones.Select(b => local[b]).ToArray();
        }

        // The skinned mesh is baked at the object's scale, so its space is the transform's without scale.
        private Vector3 Local(Vector4 particle) => Quaternion.Inverse(transform.rotation) * ((Vector3)particle - transform.position);

        private void LateUpdate()
        {
            var actor = GetComponent<FlexActor>();
            if (mesh == null || !actor || bones.Any(b => b >= actor.particles.Length)) return;
            mesh.vertices = rest.Select((v, i) => v + Local(actor.particles[bones[i]]) - anchors[i]).ToArray();
            mesh.RecalculateBounds();
        }
    }
}
