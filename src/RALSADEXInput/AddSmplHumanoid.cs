using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Adds an SMPL humanoid and applies ten shape parameters to its blendshapes, set up for the
    /// model's gender.
    /// </summary>
    public class AddSmplHumanoid : AddHumanoidCommand<CachedSmplHumanoid>
    {
        public float height;
        public float weight;
        public float torso_height_and_shoulder_width;
        public float chest_breadth_and_neck_height;
        public float upper_lower_back_ratio;
        public float pelvis_width;
        public float hips_curve;
        public float torso_height;
        public float left_right_symmetry;
        public float shoulder_and_torso_width;

        protected override void EndHumanoid(GameObject obj)
        {
            // apply shape parameters
            float[] parameters = new float[] { height, weight, torso_height_and_shoulder_width, chest_breadth_and_neck_height, upper_lower_back_ratio, pelvis_width, hips_curve, torso_height, left_right_symmetry, shoulder_and_torso_width };

            SMPLBlendshapes blendshapes = obj.GetComponentInChildren<SMPLBlendshapes>();
            SMPLGender gender = obj.GetComponent<SMPLGender>();
            // Any gender other than female initialises the male blendshapes.
            blendshapes.Initialize(gender.gender == SMPLGender.Gender.female ? "female" : "male");
            blendshapes.ReadShapeParameters(parameters);

            // Renderer.material gives this renderer its own instance, so only this humanoid's
            // material is switched to Standard.
            obj.GetComponentInChildren<SkinnedMeshRenderer>().material.shader = Shader.Find("Standard");
        }
    }
}
