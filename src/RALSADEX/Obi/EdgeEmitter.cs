/*
 * Copies a length and a radial velocity onto an edge emitter shape added by EmitterShape.AddShape.
 */
using Obi;

namespace RALSADEX.Obi
{
    public class EdgeEmitter: EmitterShape<ObiEmitterShapeEdge>
    {
        public float length;
        public float radial_velocity;
        
        protected override void SetShape(ObiEmitterShapeEdge shape)
        {
            shape.lenght = length;
            shape.radialVelocity = radial_velocity;
        }
    }
}
