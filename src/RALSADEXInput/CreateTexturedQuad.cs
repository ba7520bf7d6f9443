using ProcGen;
using UnityEngine;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Add a quad for displaying a screenshot from a camera. \n
    /// Cameras and displayed images are controlled independently.
    /// </summary>
    public class CreateTexturedQuad : TexturedQuadCommand
    {
        // The position of the quad.
        public Vector3 position;
        // The height and width of the quad. Unity uses meters.
        public Vector2 size;

        // The rotation of the quad, in Euler angles.
        public Vector3 euler_angles;

        /// <summary>
        /// Builds a quad mesh centered on its own origin in the local XY plane and registers it
        /// under id.
        /// </summary>
        public override void Do()
        {
            var quad = new GameObject();
            quad.name = "TexturedQuad_" + id;

            quad.transform.position = position;

            // Corners sit at plus or minus half the size, so a size of (2, 1) spans x from -1 to 1
            // and y from -0.5 to 0.5.
            var bottom_left = new Vector3(-size.x / 2f, -size.y / 2f, 0);
            var bottom_right = new Vector3(size.x / 2f, -size.y / 2f, 0);
            var top_left = new Vector3(-size.x / 2f, size.y / 2f, 0);
            var top_right = new Vector3(size.x / 2f, size.y / 2f, 0);
                
            var mesh = Utils.GetQuad(new [] { bottom_left, bottom_right, top_left, top_right });

            quad.AddComponent<MeshFilter>().mesh = mesh;
            var mr = quad.AddComponent<MeshRenderer>();

            // The rotation turns the mesh about its center, because the vertices are centered on
            // the origin.
            quad.transform.eulerAngles = euler_angles;

            RALSADEX.NonPhysics.NonPhysicsObject<RALSADEX.NonPhysics.TexturedQuad, MeshRenderer>.Add(id, mr);
            isDone = true;
        }
    }
}
