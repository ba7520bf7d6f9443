using Obi;
using RALSADEX;
using RALSADEX.Obi;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Create a cloth volume that is simulated by Obi.
    /// Cloth volumes are volumetric (as opposed to cloth sheets, which are flat). They can be filled with air.
    /// Note: Cloth volumes MUST be unlocked: use send_rigidbodies.py and unlock_rigidbodies.py
    /// Note: This is only compatible with Obi solvers that were initialized with this command:
    /// set_obi_solver(object_id=[OBI_CLOTH_VOLUME_OBJECT_ID])
    /// </summary>
    public class CreateObiClothVolume : CreateObiClothCommand
    {
        /// <summary>
        /// An Obi cloth generated with a mesh.
        /// </summary>
        public ObiClothVolumeType volume_type;

        // The scale factor, applied to the constraints only.
        public Vector3 scale_factor = Vector3.one;

        // The amount of air in the volume.
        public float pressure = 0.5f;

        public enum ObiClothVolumeType
        {
            sphere,
            cube
        }

        /// <summary>
        /// Builds a blueprint at runtime from a stored mesh. The scale applies to the constraints,
        /// and volume constraints plus pressure keep air inside.
        /// </summary>
        protected override void DoCloth(ObiCloth cloth)
        {
            ObiManager.Instance.SetClothVolumeSolverConstraints(solver_id);
            var blueprint = ScriptableObject.CreateInstance<ObiClothBlueprint>();
            blueprint.inputMesh = Resources.Load<Mesh>("Obi/volume_meshes/" + volume_type);
            blueprint.scale = scale_factor;
            // The blueprint is generated right away, so it is ready before it is assigned and
            // before the base class reads the mesh area.
            blueprint.GenerateImmediate();
            cloth.clothBlueprint = blueprint;
            cloth.volumeConstraintsEnabled = true;
            cloth.pressure = pressure;
        }

        protected override ObiClothRendererBase.TangentSpaceUpdateMode GetTangentSpace()
        {
            // Volumes update tangents per vertex, because they deform in every direction.
            return ObiClothRendererBase.TangentSpaceUpdateMode.PerVertexAOS;
        }

        protected override void DoCachedActor(CachedObiCloth co)
        {
        }
    }
}
