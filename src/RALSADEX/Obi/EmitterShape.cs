/*
 * Lets shape settings attach themselves to an ObiEmitter: AddShape adds a component of the
 * concrete shape type to the emitter's GameObject, has the subclass fill its fields, then links it
 * to the emitter.
 */
using Obi;

namespace RALSADEX.Obi
{
    public abstract class EmitterShape<T>: EmitterShapeBase where T : ObiEmitterShape
    {
        protected abstract void SetShape(T shape);
        public sealed override void AddShape(ObiEmitter emitter)
        {
            var shape = emitter.gameObject.AddComponent<T>();
            SetShape(shape);
            shape.Emitter = emitter;
        }
    }

    public abstract class EmitterShapeBase
    {
        public abstract void AddShape(ObiEmitter emitter);
    }
}
