/*
 * Copies a radius and an edge-emission flag onto a disk emitter shape added by
 * EmitterShape.AddShape.
 */
using Obi;

namespace RALSADEX.Obi
{
    public class DiskEmitter: EmitterShape<ObiEmitterShapeDisk>
    {
        public float radius;
        public bool edge_emission;

        protected override void SetShape(ObiEmitterShapeDisk shape)
        {
            shape.radius = radius;
            shape.edgeEmission = edge_emission;
        }
    }
}
