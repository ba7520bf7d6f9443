/*
 * Copies a configured size and sampling method onto a cube emitter shape that
 * EmitterShape.AddShape has just put on an emitter's GameObject.
 */
using Obi;
using UnityEngine;

namespace RALSADEX.Obi
{
    public class CubeEmitter: EmitterShape<ObiEmitterShapeCube>
    {
        public Vector3 size;
        public EmitterSamplingMethod sampling_method;

        protected override void SetShape(ObiEmitterShapeCube shape)
        {
            // A sampling_method other than surface or volume leaves the shape's own sampling
            // method as it was.
            switch (sampling_method)
            {
                case EmitterSamplingMethod.surface:
                    shape.samplingMethod = ObiEmitterShapeCube.SamplingMethod.Surface;
                    break;
                case EmitterSamplingMethod.volume:
                    shape.samplingMethod = ObiEmitterShapeCube.SamplingMethod.Volume;
                    break;
            }
            shape.size = size;
        }
    }
}
