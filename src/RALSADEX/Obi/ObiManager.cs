using Fountain;
using FlatBuffers;
using Obi;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using RALSADEX.VR;
using RALSADEXInput;

/// <summary>
/// Manages the instantiation and destruction of Obi solvers and actors
/// </summary>
namespace RALSADEX.Obi
{
    public class ObiManager : Singleton<ObiManager>
    {

        /// <summary>
        /// serialisation block for ObiActor
        /// </summary>
        private struct ActorData
        {
            public int objectID, solverID;
            public ObiActor actor;

            public ActorData(int objectID, int solverID, ObiActor actor)
            {
                this.objectID = objectID;
                this.solverID = solverID;
                this.actor = actor;
            }
        }

        private static bool optimizedUnityEditorBurst = false;

        // make list of RALSADEXObiFixedUpdater objects for each solver

        List<RALSADEXObiFixedUpdater> updaters = new List<RALSADEXObiFixedUpdater>();

        // make dictionary to contain metadata about each (deformable) object
        Dictionary<int, ActorData> actors = new Dictionary<int, ActorData>();

        /// <summary>
        /// Creates and Obi solver and provides it to a new RALSADEXObiFixedUpdater
        /// </summary>
        /// <param name="backend">Unity or Compute Shader backend</param>
        public void CreateSolver(ObiBackend backend)
        {
            // create solver game objects
            var go = new GameObject("Obi Solver")
            {
                transform = { parent = SimulationManager.Instance.sceneRoot.transform }
            };

            var solver = go.AddComponent<ObiSolver>();
            // The burst backend value maps to Obi's Burst backend; any other value selects the
            // compute backend.
            solver.backendType = backend == ObiBackend.burst ? ObiSolver.BackendType.Burst : ObiSolver.BackendType.Compute;

            // add optimizations for the editor
            if (backend == ObiBackend.burst && optimizedUnityEditorBurst == false && Application.isEditor)
            {
                optimizedUnityEditorBurst = true;
                Unity.Collections.NativeLeakDetection.Mode = Unity.Collections.NativeLeakDetectionMode.Disabled;
                Unity.Jobs.LowLevel.Unsafe.JobsUtility.JobDebuggerEnabled = false;
                Unity.Burst.BurstCompiler.Options.EnableBurstSafetyChecks = false;
            }

            // add a RALSADEX specific Obi updater which performs a single step when called
            RALSADEXObiFixedUpdater updater = go.AddComponent<RALSADEXObiFixedUpdater>();

            // The updater steps only the solvers in its list, so without this the solver would
            // never advance.
            updater.solvers.Add(solver);
            updaters.Add(updater);
        }

        /// <summary>
        /// Creates Obi colliders on objects with Unity colliders. Only call after the simulation has setup
        /// </summary>
        /// <param name="go">Object to add components to</param>
        public void CreateObiColliders(GameObject go)
        {
            // Source colliders that already have an ObiCollider are gathered first so calling this
            // twice on one object does not add a second ObiCollider per collider.
            List<Collider> linkedColliders = go.GetComponentsInChildren<ObiCollider>().Select(o => o.sourceCollider).ToList();

            Collider[] colliders = go.GetComponentsInChildren<Collider>();

            foreach (Collider col in colliders)
            {
                if (!linkedColliders.Contains(col))
                {
                    var obiCol = col.gameObject.AddComponent<ObiCollider>();
                    obiCol.sourceCollider = col;
                }
            }
        }

        /// <summary>
        /// Assign an Obi solver to a solid or deformable object
        /// </summary>
        /// <param name="objectID">ID of cloth or solid object</param>
        /// <param name="solverID">ID of solver</param>
        /// <param name="actor">ObiActor. Can be solid or cloth.</param>
        public void AssignSolver(int objectID, int solverID, ObiActor actor)
        {
            // Parenting the actor under the updater's game object places it inside that solver's
            // hierarchy. An out-of-range solverID throws here before the actor is recorded.
            actor.transform.parent = updaters[solverID].transform;

            // Dictionary.Add throws on a duplicate objectID, so an object can only be assigned to
            // one solver until it is destroyed.
            actors.Add(objectID, new ActorData(objectID, solverID, actor));
        }


        /// <summary>
        /// Attaches ObiFluidRenderers to all Avatar and VRRig cameras
        /// </summary>
        /// <param name="fluid">metadata about the fluid being rendered</param>
        public void LinkFluidRenderers(Fluid fluid)
        {
            // copy the fluid renderer settings to all fluid renderers
            FluidRenderingUtils.FluidRendererSettings settings = new FluidRenderingUtils.FluidRendererSettings()
            {
                particleZWrite = fluid.particle_z_write,
                thicknessCutoff = fluid.thickness_cutoff,
                thicknessDownsample = fluid.thickness_downsample,
                blurRadius = fluid.blur_radius,
                surfaceDownsample = fluid.surface_downsample,
                smoothness = fluid.render_smoothness,
                metalness = fluid.metalness,
                ambientMultiplier = fluid.ambient_multiplier,
                reflection = fluid.reflection,
                transparency = fluid.transparency,
                absorption = fluid.absorption,
                refraction = fluid.refraction,
                refractionDownsample = fluid.refraction_downsample,
                foamDownsample = fluid.foam_downsample
            };

            // attach renderers to all cameras (in the Avatars group and the VR Rig group)
            foreach (AvatarBase avatar in SimulationManager.Instance.sceneRoot.avatars.Values)
            {
                foreach (ImageSynthesis avatarCamera in avatar.GetComponentsInChildren<ImageSynthesis>())
                {
                    // As for the VR heads below, repeated calls reuse the existing renderer.
                    var renderer = avatarCamera.gameObject.GetOrAddComponent<ObiFluidRenderer>();
                    LinkFluidRenderer(renderer, settings);
                }
            }

            foreach (VRRig vrCamera in UnityEngine.Object.FindObjectsOfType<VRRig>())
            {
                // VR heads use GetOrAddComponent, so repeated calls reuse the existing renderer.
                var renderer = vrCamera.head.gameObject.GetOrAddComponent<ObiFluidRenderer>();
                LinkFluidRenderer(renderer, settings);
            }
        }

        public void UnlinkFluidRenderers()
        {
            foreach (var renderer in UnityEngine.Object.FindObjectsOfType<ObiFluidRenderer>())
            {
                // Renderers are emptied rather than destroyed, leaving components in place for a
                // later relink.
                renderer.particleRenderers = Array.Empty<ObiParticleRenderer>();
            }
        }

        /// <summary>
        /// Extract data for all deformable objects for all solvers, and encode in a serialized FlatBuffer
        /// </summary>
        /// <param name="fbb">FlatBufferBuilder to be used. Should already contain data added by other handlers</param>
        public void GetParticleData(ref FlatBufferBuilder fbb)
        {
            var solverData = new Offset<FBOutput.ObiSolverData>[updaters.Count];
            for (int i = 0; i < solverData.Length; i++)
            {
                // Only the first solver of each updater is read; CreateSolver only ever adds one.
                // The array index is written as the solver ID, matching the updaters list order.
                solverData[i] = FBOutput.ObiSolverData.CreateObiSolverData(fbb, i,
                    FBOutput.ObiSolverData.CreatePositionsVectorBlock(fbb, updaters[i].solvers[0].positions.AsNativeArray<float>(updaters[i].solvers[0].positions.count * 4).ToArray()),
                    FBOutput.ObiSolverData.CreateVelocitiesVectorBlock(fbb, updaters[i].solvers[0].velocities.AsNativeArray<float>(updaters[i].solvers[0].velocities.count * 4).ToArray())
                    );
            }
            // Actor order follows dictionary enumeration, so clients should match actors by the
            // objectID field rather than by position.
            var actorData = new Offset<FBOutput.ObiActorData>[actors.Count];
            int j = 0;
            foreach (ActorData actor in actors.Values)
            {
                actorData[j] = FBOutput.ObiActorData.CreateObiActorData(fbb, actor.objectID, actor.solverID, actor.actor.activeParticleCount, FBOutput.ObiActorData.CreateSolverIndicesVector(fbb, actor.actor.solverIndices));
                j++;
            }
            var obiParticles = FBOutput.ObiParticles.CreateObiParticles(fbb, FBOutput.ObiParticles.CreateSolversVector(fbb, solverData), FBOutput.ObiParticles.CreateActorsVector(fbb, actorData));
            // Finishing the buffer makes ObiParticles its root; the builder is expected to already
            // hold other handlers' data as stated above.
            FBOutput.ObiParticles.FinishObiParticlesBuffer(fbb, obiParticles);
        }

        /// <summary>
        /// Remove an ObiActor from the solver
        /// </summary>
        /// <param name="co">CachedObjects object that owns the ObiActors</param>
        public void DestroyActor(CachedObiActorBase co)
        {
            co.DestroyActor();
            actors.Remove(co.id);
        }

        /// <summary>
        /// Destroy all actors for a solver before destroying the updater, solver and game object
        /// </summary>
        /// <param name="solverID"></param>
        public void DestroySolver(int solverID)
        {
            if (solverID < 0 || solverID >= updaters.Count) return;

            // reset all ObiActors one by one
            foreach (int key in actors.Keys.ToArray())
            {
                // Actors of this solver are destroyed only while the scene root is still
                // available, so during shutdown the records are simply dropped.
                if (actors[key].solverID == solverID && SimulationManager.Instance != null && SimulationManager.Instance.sceneRoot != null)
                {
                    var found = false;
                    var cachedObject = SimulationManager.Instance.sceneRoot.GetCachedObject(key, out found);
                    if (found && cachedObject is CachedObiActorBase actorBase)
                    {
                        DestroyActor(actorBase);
                    }
                    else
                    {
                        // Reached when the lookup fails or returns a non-Obi object; the record is
                        // still removed below.
                        SendLogMessages.LogError("Not an Obi actor: " + cachedObject?.GetType() + " ID: " + key, this.GetType());
                    }
                }

                // Only the records of this solver's actors are removed; those of later solvers
                // follow their solver down one index.
                if (actors.TryGetValue(key, out var actor) && actor.solverID == solverID)
                    actors.Remove(key);
                else if (actor.solverID > solverID)
                    actors[key] = new ActorData(actor.objectID, actor.solverID - 1, actor.actor);
            }

            // destroy solver data
            updaters[solverID].solvers[0].Teardown();
            GameObject.Destroy(updaters[solverID].gameObject);

            // remove updater from list
            updaters.RemoveAt(solverID);
        }

        /// <summary>
        /// Apply constraint settings for all cloth sheets. The code that is called sets up the constraints in an arbitrary priority order.
        /// </summary>
        /// <param name="solverID"></param>
        public void SetClothSheetSolverConstraints(int solverID)
        {
            if (solverID < 0 || solverID >= updaters.Count)
            {
                SendLogMessages.LogError("Invalid solver ID: " + solverID, GetType());
                return;
            }
            ObiSolver solver = updaters[solverID].solvers[0];
            // Distance and bending run sequentially with more iterations than the parallel groups
            // to keep cloth sheets from stretching.
            solver.distanceConstraintParameters.enabled = true;
            solver.distanceConstraintParameters.iterations = 5;
            solver.distanceConstraintParameters.evaluationOrder = Oni.ConstraintParameters.EvaluationOrder.Sequential;

            solver.bendingConstraintParameters.enabled = true;
            solver.bendingConstraintParameters.iterations = 3;
            solver.bendingConstraintParameters.evaluationOrder = Oni.ConstraintParameters.EvaluationOrder.Sequential;

            solver.particleCollisionConstraintParameters.enabled = true;
            solver.particleCollisionConstraintParameters.iterations = 3;
            solver.particleCollisionConstraintParameters.evaluationOrder = Oni.ConstraintParameters.EvaluationOrder.Parallel;

            solver.particleFrictionConstraintParameters.enabled = true;
            solver.particleFrictionConstraintParameters.iterations = 3;
            solver.particleFrictionConstraintParameters.evaluationOrder = Oni.ConstraintParameters.EvaluationOrder.Parallel;

            solver.collisionConstraintParameters.enabled = true;
            solver.collisionConstraintParameters.iterations = 2;
            solver.collisionConstraintParameters.evaluationOrder = Oni.ConstraintParameters.EvaluationOrder.Sequential;

            solver.frictionConstraintParameters.enabled = true;
            solver.frictionConstraintParameters.iterations = 3;
            solver.frictionConstraintParameters.evaluationOrder = Oni.ConstraintParameters.EvaluationOrder.Parallel;

            solver.stretchShearConstraintParameters.enabled = true;
            solver.stretchShearConstraintParameters.iterations = 3;
            solver.stretchShearConstraintParameters.evaluationOrder = Oni.ConstraintParameters.EvaluationOrder.Parallel;

            solver.bendTwistConstraintParameters.enabled = true;
            solver.bendTwistConstraintParameters.iterations = 3;
            solver.bendTwistConstraintParameters.evaluationOrder = Oni.ConstraintParameters.EvaluationOrder.Parallel;

            solver.tetherConstraintParameters.enabled = true;
            solver.tetherConstraintParameters.iterations = 3;
            solver.tetherConstraintParameters.evaluationOrder = Oni.ConstraintParameters.EvaluationOrder.Parallel;

            // volume constraints are disabled by default for cloth due to built in wind causing it to act disjointedly and fly off the screen.
            // if want good volume performance must disable built in wind in ObiCloth constructor.
            solver.skinConstraintParameters.enabled = false;
            solver.volumeConstraintParameters.enabled = false;
            solver.shapeMatchingConstraintParameters.enabled = false;
            solver.pinConstraintParameters.enabled = false;
            solver.stitchConstraintParameters.enabled = false;
            // must disable density constraint for cloth to allow squeezing otherwise stuff squirts out when cloth is squeezed.
            solver.densityConstraintParameters.enabled = false;
            solver.chainConstraintParameters.enabled = false;
        }

        /// <summary>
        /// Apply constraint settings for all cloth volumes
        /// </summary>
        /// <param name="solverID"></param>
        public void SetClothVolumeSolverConstraints(int solverID)
        {
            if (solverID < 0 || solverID >= updaters.Count)
            {
                SendLogMessages.LogError("Invalid solver ID: " + solverID, GetType());
                return;
            }
            ObiSolver solver = updaters[solverID].solvers[0];
            // Cloth volumes enable skin, shape matching, volume and stitch constraints, which the
            // sheet settings keep off.
            solver.distanceConstraintParameters.enabled = true;
            solver.distanceConstraintParameters.iterations = 2;
            solver.distanceConstraintParameters.evaluationOrder = Oni.ConstraintParameters.EvaluationOrder.Parallel;

            solver.bendingConstraintParameters.enabled = true;
            solver.bendingConstraintParameters.iterations = 1;
            solver.bendingConstraintParameters.evaluationOrder = Oni.ConstraintParameters.EvaluationOrder.Parallel;

            solver.particleCollisionConstraintParameters.enabled = true;
            solver.particleCollisionConstraintParameters.iterations = 5;
            solver.particleCollisionConstraintParameters.evaluationOrder = Oni.ConstraintParameters.EvaluationOrder.Sequential;

            solver.particleFrictionConstraintParameters.enabled = true;
            solver.particleFrictionConstraintParameters.iterations = 3;
            solver.particleFrictionConstraintParameters.evaluationOrder = Oni.ConstraintParameters.EvaluationOrder.Parallel;

            solver.collisionConstraintParameters.enabled = true;
            solver.collisionConstraintParameters.iterations = 2;
            solver.collisionConstraintParameters.evaluationOrder = Oni.ConstraintParameters.EvaluationOrder.Parallel;

            solver.frictionConstraintParameters.enabled = true;
            solver.frictionConstraintParameters.iterations = 3;
            solver.frictionConstraintParameters.evaluationOrder = Oni.ConstraintParameters.EvaluationOrder.Parallel;

            solver.stretchShearConstraintParameters.enabled = true;
            solver.stretchShearConstraintParameters.iterations = 3;
            solver.stretchShearConstraintParameters.evaluationOrder = Oni.ConstraintParameters.EvaluationOrder.Sequential;

            solver.bendTwistConstraintParameters.enabled = true;
            solver.bendTwistConstraintParameters.iterations = 3;
            solver.bendTwistConstraintParameters.evaluationOrder = Oni.ConstraintParameters.EvaluationOrder.Sequential;

            solver.skinConstraintParameters.enabled = true;
            solver.skinConstraintParameters.iterations = 3;
            solver.skinConstraintParameters.evaluationOrder = Oni.ConstraintParameters.EvaluationOrder.Sequential;

            solver.shapeMatchingConstraintParameters.enabled = true;
            solver.shapeMatchingConstraintParameters.iterations = 3;
            solver.shapeMatchingConstraintParameters.evaluationOrder = Oni.ConstraintParameters.EvaluationOrder.Parallel;

            solver.volumeConstraintParameters.enabled = true;

            solver.tetherConstraintParameters.enabled = true;
            solver.pinConstraintParameters.enabled = false;
            solver.stitchConstraintParameters.enabled = true;

            solver.densityConstraintParameters.enabled = false;

            solver.chainConstraintParameters.enabled = false;
        }

        /// <summary>
        /// Set how many times each unity physics step is split into for Obi simulation.
        /// Increasing this will increase cloth sewing performance.
        /// </summary>
        /// <param name="solverID"></param>
        /// <param name="substeps"></param>
        public void SetSubsteps(int solverID, int substeps)
        {
            if (solverID < 0 || solverID >= updaters.Count)
            {
                SendLogMessages.LogError("Invalid solver ID: " + solverID, GetType());
                return;
            }
            // Each physics step is split into this many Obi substeps for this solver only.
            updaters[solverID].substeps = substeps;
        }

        /// <summary>
        /// Set the scale factor of the Obi solver. 
        /// Must be used if trying to get cloth skinning to work over non meter scale objects.
        /// The ObiSkinner.skinScale must be set to the same value.
        /// </summary>
        /// <param name="solverID"></param>
        /// <param name="scaleFactor"></param>
        public void SetSolverScale(int solverID, float scaleFactor)
        {
            if (solverID < 0 || solverID >= updaters.Count)
            {
                SendLogMessages.LogError("Invalid solver ID: " + solverID, GetType());
                return;
            }
            // The scale is uniform on all three axes, and ObiSkinner.skinScale must match it as
            // noted above.
            updaters[solverID].solvers[0].gameObject.transform.localScale = new UnityEngine.Vector3(scaleFactor, scaleFactor, scaleFactor);
        }

        /// <summary>
        /// Retrieves the current scale factor of the Obi solver
        /// </summary>
        /// <param name="solverID"></param>
        /// <returns></returns>
        public float GetSolverScale(int solverID)
        {
            // The solver is scaled uniformly, so any component of the scale is the factor.
            return updaters[solverID].solvers[0].transform.localScale.x;
        }

        /// <summary>
        /// Sets collison material properties for cloth and solid objects
        /// </summary>
        /// <param name="go"></param>
        /// <param name="dynamicFriction"></param>
        /// <param name="staticFriction"></param>
        /// <param name="stickiness"></param>
        /// <param name="stickDistance"></param>
        /// <param name="frictionCombine"></param>
        /// <param name="stickinessCombine"></param>
        public void SetCollisionMaterial(GameObject go, float dynamicFriction, float staticFriction, float stickiness, float stickDistance, MaterialCombineMode frictionCombine, MaterialCombineMode stickinessCombine)
        {
            ObiCollider[] cols = go.GetComponentsInChildren<ObiCollider>();

            foreach (var col in cols)
            {
                if (col.CollisionMaterial == null)
                {
                    // A material is created only when a collider has none, so existing shared
                    // materials are edited in place and the change reaches every collider using
                    // them.
                    col.CollisionMaterial = ScriptableObject.CreateInstance<ObiCollisionMaterial>();
                }
                col.CollisionMaterial.dynamicFriction = dynamicFriction;
                col.CollisionMaterial.staticFriction = staticFriction;
                col.CollisionMaterial.stickiness = stickiness;
                col.CollisionMaterial.stickDistance = stickDistance;
                col.CollisionMaterial.frictionCombine = frictionCombine;
                col.CollisionMaterial.stickinessCombine = stickinessCombine;
                // The new values take effect in the solver only after UpdateMaterial pushes them.
                col.CollisionMaterial.UpdateMaterial();
            }
        }

        /// <summary>
        /// Adjust gravity of Obi simulation which can be used for fluids
        /// </summary>
        /// <param name="solverID"></param>
        /// <param name="gravity"></param>
        public void SetGravity(int solverID, UnityEngine.Vector3 gravity)
        {
            // Unlike the other solver setters there is no range check, so an invalid solverID
            // throws.
            updaters[solverID].solvers[0].gravity = gravity;
        }

        /// <summary>
        /// Adjust the behaviour of where Obi fluid particles are emitted
        /// </summary>
        /// <param name="actorID"></param>
        /// <param name="lifespan"></param>
        /// <param name="minimumPoolSize"></param>
        /// <param name="speed"></param>
        public void SetFluidEmitter(int actorID, float lifespan, float minimumPoolSize, float speed)
        {
            // An unknown actorID throws here rather than being logged.
            ActorData actor = actors[actorID];
            if (actor.actor is ObiEmitter emitter)
            {
                emitter.lifespan = lifespan;
                emitter.minPoolSize = minimumPoolSize;
                emitter.speed = speed;
            }
            else
            {
                SendLogMessages.LogError("Actor " + actorID + " is not a fluid emitter", this.GetType());
            }
        }

        /// <summary>
        // subscribe to events
        /// </summary>
        void OnEnable()
        {
            // Both the step command and the network physics tick drive the same Simulate, so every
            // solver advances once per event from either source.
            StepPhysics.onStep += Simulate;
            NetworkManager.onSimulatePhysics += Simulate;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // Disabling runs the full teardown, so a manager that is disabled and enabled again
            // starts with no solvers or actors.
            OnDestroy();
        }

        /// <summary>
        // unsubscribe to events
        /// </summary>
        void OnDestroy()
        {
            // Walks backwards because DestroySolver removes from the list, and a forward loop
            // would skip the entry that slides into the freed index.
            for (int i = updaters.Count - 1; i >= 0; i--)
            {
                if (updaters[i].gameObject != null)
                {
                    // destroy solver and associated actors
                    DestroySolver(i);
                }
            }

            StepPhysics.onStep -= Simulate;
            NetworkManager.onSimulatePhysics -= Simulate;
        }

        void Simulate()
        {
            foreach (RALSADEXObiFixedUpdater updater in updaters)
            {
                updater.Step();
            }
        }


        private void LinkFluidRenderer(ObiFluidRenderer renderer, FluidRenderingUtils.FluidRendererSettings settings)
        {
            renderer.settings = settings;

            // link to all particle renderers in the build
            var particleRenderers = UnityEngine.Object.FindObjectsOfType<ObiParticleRenderer>();
            renderer.particleRenderers = particleRenderers;

            // don't render both particles and fluid surface
            for (int i = 0; i < renderer.particleRenderers.Length; i++)
            {
                // Raw particle drawing is turned off so each fluid shows only as its rendered
                // surface.
                renderer.particleRenderers[i].render = false;
            }
        }
    }
}
