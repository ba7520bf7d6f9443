/*
 * Copies a configured radius and sampling method onto a sphere emitter shape that
 * EmitterShape.AddShape has just put on an emitter's GameObject.
 */
using Obi;

namespace RALSADEX.Obi
{
    public class SphereEmitter: EmitterShape<ObiEmitterShapeSphere>
    {
        public float radius;
        public EmitterSamplingMethod sampling_method;

        protected override void SetShape(ObiEmitterShapeSphere shape)
        {
            shape.radius = radius;
            // A sampling_method other than surface or volume leaves the shape's own sampling
            // method as it was.
            switch (sampling_method)
            {
                case EmitterSamplingMethod.surface:
                    shape.samplingMethod = ObiEmitterShapeSphere.SamplingMethod.Surface;
                    break;
                case EmitterSamplingMethod.volume:
                    shape.samplingMethod = ObiEmitterShapeSphere.SamplingMethod.Volume;
                    break;
            }
        }
    }
}
