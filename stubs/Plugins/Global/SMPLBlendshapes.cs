// Stands in for the SMPL body-model script: it keeps the body's gender and shape values; the stand-in's meshes have no blend shapes to drive.
using UnityEngine;

public class SMPLBlendshapes : MonoBehaviour
{
    public string gender;
    public float[] shapeParameters = new float[0];

    public void Initialize(string gender) => this.gender = gender;

    public void ReadShapeParameters(float[] betas) => shapeParameters = (float[])betas.Clone();

    // Pose blend shapes follow the bones; there are none to set here.
    public void setPoseBlendValues() { }
}
