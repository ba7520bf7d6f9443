using Obi;
using RALSADEX;
using RALSADEX.Obi;
using UnityEngine;


namespace RALSADEXInput
{
    /// <summary>
    /// Create an Obi fluid emitter that downward emits particles into the scene.
    /// To create a fluid container, use AddContainerShape to create a container, then use MakeContainerSoft with the appropriate ContainerType parameter.
    /// </summary>
    public class CreateObiFluid : CreateObiActorCommand<CachedObiFluid, ObiEmitter>
    {
        // The amount of time each particle lasts in the simulation
        public float lifespan = 4;
        // The minimum number of particles will be emitted if a liquid "pool" has zero particles.
        public float minimum_pool_size = 0.5f;

        public FluidBase fluid;
        // The shape of the emitter.
        public EmitterShapeBase shape;
        // The speed of the emitter.
        public float speed;

        /// <summary>
        /// Sets up rendering, blueprint, emitter parameters and shape, then links the renderers for
        /// the fluid type.
        /// </summary>
        protected override void InitializeActor(ObiEmitter actor)
        {
            // Create the renderer. Shared renderers make md5 calculations unreliable.
            var renderer = actor.gameObject.AddComponent<ObiParticleRenderer>();
            renderer.shader = Shader.Find("Obi/Particles");

            // Set the render parameters.
            renderer.radiusScale = fluid.radius_scale;
            renderer.particleColor = fluid.color;

            // Set the emitter blueprint.
            actor.emitterBlueprint = fluid.GetBlueprint();
            // Generated here so the particles exist before the emitter settings and shapes are
            // applied.
            actor.emitterBlueprint.GenerateImmediate();

            // Set the emitter parameters.
            actor.speed = speed;
            actor.lifespan = lifespan;
            actor.minPoolSize = minimum_pool_size;
            actor.randomVelocity = fluid.random_velocity;

            // Set the emitter shapes.
            shape.AddShape(actor);

            // Liquid Fluid links the shared fluid renderers and GranularFluid unlinks them; any
            // other type only logs an error.
            if (fluid is Fluid)
            {
                ObiManager.Instance.LinkFluidRenderers((Fluid)fluid);
            }
            else if (fluid is GranularFluid)
            {
                ObiManager.Instance.UnlinkFluidRenderers();
            }
            else
            {
                SendLogMessages.LogError("Fluid type " + fluid.GetType() + " not defined.",
                    this.GetType());
            }
        }

        protected override void DoCachedActor(CachedObiFluid co)
        {
        }
    }
}
