using System;
using System.Collections.Generic;
using System.Linq;
using PA_DronePack;
using RALSADEX.Replicant;
using RALSADEXInput;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Playables;

namespace RALSADEX
{
    /// <summary>
    /// A cached drone.
    /// Note that drones are controlled by `StepPhysics`. They don't send rigbody updates, and they act very differently from other rigidbody objects.
    /// </summary>
    public class CachedDrone : CachedRigidbodyObject
    {
        /// <summary>
        /// The drone controller.
        /// </summary>
        public readonly PA_DroneController drone;
        public CachedDrone(GameObject go, int id) : base(go, id, "drone")
        {
            // The controller is looked up on child objects as well as on the root.
            drone = go.GetComponentInChildren<PA_DroneController>();
        }
    }
    /// <summary>
    /// A cached humanoid.
    /// </summary>
    public class CachedHumanoid : CachedObject
    {
        /// <summary>
        /// Action invoked when the animation ends.
        /// </summary>
        public Action onEndAnimation;
        /// <summary>
        /// Humanoid animator.
        /// </summary>
        private readonly Animator animator;
        /// <summary>
        /// Recipe for animating the animator
        /// </summary>
        private PlayableGraph playableGraph;
        
        /// <summary>
        /// Lerp between this cached root motion animation and all other cached animations.
        /// </summary>
        private AnimationMixerPlayable mixerPlayable;
        /// <summary>
        /// If this object is performing a one-off animation, this is the current frame.
        /// </summary>
        private int frame;
        /// <summary>
        /// If this object is performing a one-off animation, this is the total number of frames in the animation.
        /// </summary>
        private int frameCount;
        /// <summary>
        /// If this object is performing a one-off animation, this is the framerate.
        /// </summary>
        private float framerate;
        /// <summary>
        /// If true, this object is performing an animation.
        /// </summary>
        private bool playing;
        /// <summary>
        /// If true, this animation is looping.
        /// </summary>
        private bool loop;
        /// <summary>
        /// This category is used for monitoring.
        /// </summary>
        public const string CATEGORY = "humanoid";
        /// <summary>
        /// The weight of the root motion animation relative to the current Mecanim animation.
        /// </summary>
        private const float WEIGHT = 0.5f;

        public CachedHumanoid(GameObject go, int id) : base(go, id, CATEGORY)
        {
            animator = go.GetComponent<Animator>();
        }


        /// <summary>
        /// Set an animation. Note that if the animation asset bundle hasn't been loaded yet, this command will do nothing.
        /// </summary>
        /// <param name="name">The name of the animation.</param>
        /// <param name="framerate">The playback frame rate. Set to 0 to use the animation's framerate.</param>
        /// <param name="forward">If true, the animation plays in the forward direction.</param>
        /// <param name="loop">If true, the animation loops.</param>
        public void SetAnimation(string name, int framerate, bool forward, bool loop)
        {
            // An unloaded clip is logged and ignored, and any animation already playing keeps
            // running.
            if (!AssetBundleCommand<AnimationClip>.cache.ContainsKey(name))
            {
                SendLogMessages.LogError($"Animation clip hasn't been loaded: {name}", GetType());
                return;
            }

            // Stopping first destroys the old graph and fires onEndAnimation before the new graph
            // replaces it.
            if (playing) StopAnimation();
            playing = true;
            playableGraph = PlayableGraph.Create();
            var clip = AssetBundleCommand<AnimationClip>.cache[name].obj;
            // A clip whose asset isn't set to loop never loops, even when loop is requested.
            this.loop = loop && clip.isLooping;
            // Two inputs: input 0 is the clip and input 1 is the animator controller.
            // AdvanceOneFrame weights both equally.
            mixerPlayable = AnimationMixerPlayable.Create(playableGraph, 2);
            AnimationPlayableOutput output = AnimationPlayableOutput.Create(playableGraph, "Animation", animator);
            // Wrap the clip in a playable
            AnimationClipPlayable clipPlayable = AnimationClipPlayable.Create(playableGraph, clip);
            AnimatorControllerPlayable controllerPlayable = AnimatorControllerPlayable.Create(playableGraph, animator.runtimeAnimatorController);
            playableGraph.Connect(clipPlayable, 0, mixerPlayable, 0);
            playableGraph.Connect(controllerPlayable, 0, mixerPlayable, 1);
            clipPlayable.SetApplyFootIK(true);
            if (!forward)
            {
                // A negative speed makes the clip play in reverse.
                mixerPlayable.SetSpeed(-1);
            }
            output.SetSourcePlayable(mixerPlayable);
            // In manual mode the graph only moves forward when Evaluate is called in
            // AdvanceOneFrame, which keeps playback in step with physics steps.
            playableGraph.SetTimeUpdateMode(DirectorUpdateMode.Manual);
            if (framerate > 0)
            {
                // This field holds seconds per frame, not frames per second. For example,
                // framerate 30 gives about 0.0333 s per Evaluate call.
                this.framerate = 1f / framerate;
            }
            else
            {
                this.framerate = 1f / clip.frameRate;    
            }

            // The clip's native frame rate sets the frame count even when a custom playback rate
            // is used. For example, a 2 s clip at 30 fps gives 60 frames.
            frameCount = (int)(clip.frameRate * clip.length);
        }
        /// <summary>
        /// Stop the current animation.
        /// </summary>
        public void StopAnimation()
        {
            try
            {
                // Destroying a graph that was never created or was already destroyed throws
                // ArgumentException. That case is only logged, so the stop can still run to
                // completion.
                playableGraph.Destroy();
            }
            catch (ArgumentException e)
            {
                SendLogMessages.LogWarning(e.Message, GetType());
            }
            // Unsubscribes from both step sources. Removing a handler that was never added does
            // nothing.
            StepPhysics.onStep -= AdvanceOneFrame;
            NetworkManager.onSimulatePhysics -= AdvanceOneFrame;
            frame = 0;
            playing = false;
            // This also fires when a new SetAnimation interrupts the current one, not only when a
            // clip finishes on its own.
            onEndAnimation?.Invoke();
        }
        /// <summary>
        /// Advance the animation by one frame, if playing is true.
        /// </summary>
        public virtual void AdvanceOneFrame()
        {
            if (!playing) return;
            // A humanoid destroyed by other commands than destroy_humanoid stops here, which
            // removes the step handlers.
            if (go == null) { StopAnimation(); return; }
            // Weights are set again on every frame to WEIGHT for both inputs, which blends clip
            // and controller 50/50.
            mixerPlayable.SetInputWeight(0, WEIGHT);
            mixerPlayable.SetInputWeight(1, WEIGHT);
            playableGraph.Evaluate(framerate);
            if (!loop)
            {
                // Stops when the counter reaches frameCount. Because the check runs after
                // Evaluate, frameCount + 1 evaluations happen in total.
                if (frame == frameCount)
                {
                    // Stop runs before EndAnimation so the graph has been torn down and
                    // onEndAnimation has fired before any subclass reacts.
                    StopAnimation();
                    EndAnimation();
                    return;
                }
                frame++;    
            }
        }
        public virtual void EndAnimation()
        {
            
        }
    }
    /// <summary>
    /// A cached model.
    /// </summary>
    public class CachedModel : CachedRigidbodyObject
    {
        /// <summary>
        /// The name of the model.
        /// </summary>
        public readonly string model_name;
        /// <summary>
        /// The url of the asset bundle.
        /// </summary>
        public readonly string url;
        /// <summary>
        /// The asset's scalefactor.
        /// </summary>
        public readonly float scaleFactor;
        
        public CachedModel(GameObject go, int id, string modelName, string category, string url, float scaleFactor) : base(go, id, category)
        {
            this.url = url;
            this.scaleFactor = scaleFactor;
            model_name = modelName;
        }
    }
    /// <summary>
    /// A regular cached object. This is the most basic type of cached object.
    /// </summary>
    public class CachedObject : CachedObjectBase
    {
        /// <summary>
        /// The segmentation color of the object
        /// </summary>
        public readonly Color color;
        public CachedObject(GameObject go, int id, string category) : base(go, id, category)
        {
            // SetSegmentationColor may change id, so the adjusted value is written back over the
            // ID stored by the base constructor.
            SimulationManager.Instance.sceneRoot.SetSegmentationColor(go, ref id, out color, category);
            this.id = id;
        }
        /// <summary>
        /// Initialization for composites objects.
        /// </summary>
        /// <param name="go">The game object.</param>
        /// <param name="id">The framebuffer ID.</param>
        /// <param name="color">The segmentation color.</param>
        /// <param name="category">The category.</param>
        public CachedObject(GameObject go, int id, Color color, string category) : base(go, id, category)
        {
            this.color = color;
            // Uses the colour it is given instead of picking a new one, so composite parts and
            // avatar bodies share their parent's colour.
            SimulationManager.Instance.sceneRoot.SetSegmentationColor(go, ref id, color, category);
            this.id = id;
        }
        
        public override void ListenForCollisions(bool enter, bool stay, bool exit, int collisionTypes)
        {
            //Don't listen for collisions on objects that are destroyed
            if (go == null) return;
            // Some objects, such as walls, are composed of multiple game objects.
            SemanticMaterial s = go.GetComponent<SemanticMaterial>();
            // A SemanticMaterial handles the listening itself, and then no CollisionListener is
            // added.
            if (s) s.Init(id, enter, stay, exit, collisionTypes);
            else
            {
                go.GetOrAddComponent<CollisionListener>().Init(id, enter, stay, exit, collisionTypes);
            }
        }
    }
    /// <summary>
    /// A primitive shape created from a model in Unity's resources folder.
    /// </summary>
    public class CachedPrimitive : CachedRigidbodyObject
    {
        /// <summary>
        /// The type of primitive.
        /// </summary>
        public readonly LoadPrimitiveFromResources.PrimitiveType primitiveType;
        public CachedPrimitive(GameObject go, int id, LoadPrimitiveFromResources.PrimitiveType primitiveType) : base(go, id, "PRIMITIVE")
        {
            this.primitiveType = primitiveType;
        }
    }
    /// <summary>
    /// A cached replicant.
    /// </summary>
    public class CachedReplicant : CachedReplicantBase
    {
        /// <summary>
        /// The number of body parts in a replicant.
        /// </summary>
        public const int NUM_BODY_PARTS = 14;
        /// <summary>
        /// The index for the left hand.
        /// </summary>
        public const int INDEX_HAND_LEFT = 0;
        /// <summary>
        /// The index for the right hand.
        /// </summary>
        public const int INDEX_HAND_RIGHT = 1;
        /// <summary>
        /// The index for the head.
        /// </summary>
        private const int INDEX_HEAD = 2;
        /// <summary>
        /// Calculates forward kinematics for the replicant.
        /// </summary>
        public RootMotion.FinalIK.FullBodyBipedIK fullBodyIK;
        /// <summary>
        /// Handles root motion animation for the replicant.
        /// </summary>
        public RALSADEX.Replicant.ReplicantAnimation animation;

        public CachedReplicant(GameObject go, int id) : base(go, id)
        {
            // Get each body part.
            // We intentionally add the hands, head, and colliders separately. 
            // This allows us to only listen for collisions for those body parts, which is more efficient.
            List<GameObject> bodyParts = go.GetComponentsInChildren<Collider>().Select(c => c.gameObject).ToList();
            bodyParts.Add(go.transform.FindDeepChild("hand_l").gameObject);
            bodyParts.Add(go.transform.FindDeepChild("hand_r").gameObject);
            bodyParts.Add(go.transform.FindDeepChild("head").gameObject);
            // Put each body part into a consistent place.
            // >2 to ignore the hands and head which we added separately.
            bodyParts = bodyParts.OrderBy(c => c.name).ToList();
            fullBodyIK = go.GetComponent<RootMotion.FinalIK.FullBodyBipedIK>();
            // Order matters: the full-body IK steps before the look-at IK in Update.
            solvers = new RootMotion.SolverManager[]
            {
                fullBodyIK,
                lookAtIK
            };
            // Cache the body parts.
            this.bodyParts = new CachedReplicantBodyPart[bodyParts.Count];
            // Seeding with the replicant ID gives each body part a repeatable framebuffer ID.
            System.Random rng = new System.Random(this.id);
            for (int i = 0; i < bodyParts.Count; i++)
            {
                // The first three parts in sorted order, meant to be the hands and head, don't
                // listen for collisions.
                this.bodyParts[i] = new CachedReplicantBodyPart(this.id, bodyParts[i], rng.Next(), i > 2);
            }
            // Initialize empty data arrays.
            positions = new float[45];
            rotations = new float[60];
            forwards = new float[45];
            // These local arrays have one slot per body part. The root's local data shares slot 0
            // with the first part and is then overwritten by it.
            localPositions = new Vector3[NUM_BODY_PARTS];
            localRotations = new Quaternion[NUM_BODY_PARTS];
            SetTransformData();
        }
        /// <summary>
        /// Set whether this object listens for collisions.
        /// </summary>
        /// <param name="enter">True if we listen for enter collisions.</param>
        /// <param name="stay">True if we listen for stay collisions.</param>
        /// <param name="exit">True if we listen for exit collisions.</param>
        /// <param name="collisionTypes">If `StayCollisionTypes.all` we listen for all collisions. Otherwise We only listen for collisions with static objects.</param>
        public override void ListenForCollisions(bool enter, bool stay, bool exit, int collisionTypes)
        {
            foreach (CachedReplicantBodyPart bodyPart in bodyParts)
            {
                bodyPart.ListenForCollisions(enter, stay, exit, collisionTypes);
            }
        }

        public override void EndAnimation()
        {
            base.EndAnimation();
            // The success status is sent once a non-looping animation finishes.
            SetStatus(Status.success);
        }

        public override GameObject GetHead()
        {
            return bodyParts[INDEX_HEAD].go;
        }

        public override void SetStatus(byte status)
        {
            SendReplicantsCommand<CachedReplicant>.SetStatus(id, status);
        }

        public override Transform GetHand(Robotics.Arm arm)
        {
            return arm == Robotics.Arm.left ? bodyParts[INDEX_HAND_LEFT].go.transform : bodyParts[INDEX_HAND_RIGHT].go.transform;
        }
        /// <summary>
        /// We want to get the data of the effector, which is the bone that the effector is rooted on.
        /// You cannot write the effector data to an object, as we do with all other GameObjects.
        /// </summary>
        /// <param name="arm">The arm.</param>
        /// <returns>A fake Transform that can be used to extract the effector's data.</returns>
        public override Transform GetEffector(Robotics.Arm arm)
        {
            return arm == Robotics.Arm.left ? fullBodyIK.solver.leftHandEffector.bone : fullBodyIK.solver.rightHandEffector.bone;
        }

        protected override void DoBeforeTransformData()
        {
            if (animation != null) animation.Update(this);          
        }
        /// <summary>
        /// Set the initial look-at position.
        /// </summary>
        /// <param name="head">The head transform.</param>
        /// <returns>The initial look-at position.</returns>
        protected override Vector3 GetInitialLookAtTargetPosition(Transform head)
        {
            // Starts the look-at target 1.1 units in front of the head.
            return head.transform.position + head.transform.forward * 1.1f;
        }
        /// <summary>
        /// Initialize the look-at target.
        /// </summary>
        protected override Transform GetLookAtTarget()
        {
            return new GameObject("look_at_target").transform;
        }
    }
    /// <summary>
    /// A cached replicant.
    /// </summary>
    public abstract class CachedReplicantBase : CachedHumanoid
    {
        /// <summary>
        /// Cached body parts.
        /// </summary>
        public CachedReplicantBodyPart[] bodyParts;
        /// <summary>
        /// The objects held by the replicant.
        /// </summary>
        public HeldObject[] heldObjects;
        /// <summary>
        /// The positions of all body parts.
        /// </summary>
        public float[] positions;
        /// <summary>
        /// The rotations of all body parts.
        /// </summary>
        public float[] rotations;
        /// <summary>
        /// The forwards of all body parts.
        /// </summary>
        public float[] forwards;
        /// <summary>
        /// The local positions of all body parts.
        /// </summary>
        public Vector3[] localPositions;
        /// <summary>
        /// The local rotations of all body parts.
        /// </summary>
        public Quaternion[] localRotations;
        /// <summary>
        /// Calculates forward kinematics to look at a point.
        /// </summary>
        public RootMotion.FinalIK.LookAtIK lookAtIK;
        /// <summary>
        /// All IK solvers.
        /// </summary>
        public RootMotion.SolverManager[] solvers;
        
        /// <summary>
        /// We pack the transform data into a single array.
        /// This is the current index.
        /// </summary>
        private int positionsIndex;
        /// <summary>
        /// We pack the transform data into a single array.
        /// This is the current index.
        /// </summary>
        private int rotationsIndex;
        /// <returns>The replicant's head.</returns>
        public abstract GameObject GetHead();
        /// <summary>
        /// Set the replicant's status.
        /// </summary>
        /// <param name="status">The status.</param>
        public abstract void SetStatus(byte status);
        /// <summary>
        /// Return a hand or paw target.
        /// </summary>
        /// <param name="arm">The arm.</param>
        /// <returns>A hand or paw target transform that can be used to extract the hand's/paw's local position and local rotation.</returns>
        public abstract Transform GetHand(Robotics.Arm arm);
        /// <summary>
        /// We want to get the data of the effector, which is the bone that the effector is rooted on.
        /// You cannot write the effector data to an object, as we do with all other GameObjects.
        /// </summary>
        /// <param name="arm">The arm.</param>
        /// <returns>A fake Transform that can be used to extract the effector's data.</returns>
        public abstract Transform GetEffector(Robotics.Arm arm);
        /// <summary>
        /// Called before transform data is retrieved.
        /// </summary>
        protected abstract void DoBeforeTransformData();
        /// <summary>
        /// Set the initial look-at position.
        /// </summary>
        /// <param name="head">The head transform.</param>
        /// <returns>The initial look-at position.</returns>
        protected abstract Vector3 GetInitialLookAtTargetPosition(Transform head);
        /// <summary>
        /// Initialize the look-at target.
        /// </summary>
        protected abstract Transform GetLookAtTarget();

        protected CachedReplicantBase(GameObject go, int id) : base(go, id)
        {
            // Two slots, one held object per hand.
            heldObjects = new HeldObject[2];
            // Initialize empty data arrays.
            positions = new float[0];
            rotations = new float[0];
            forwards = new float[0];
            localPositions = new Vector3[0];
            localRotations = new Quaternion[0];
            solvers = new RootMotion.SolverManager[0];
            // Recalculates the skinned mesh every render, so bone moves made by IK and scripts
            // show up on screen.
            go.GetComponentInChildren<SkinnedMeshRenderer>().forceMatrixRecalculationPerRender = true;
            lookAtIK = go.GetComponentInChildren<RootMotion.FinalIK.LookAtIK>();
            // The look-at target is created after the solver's first update, and the handler
            // removes itself after running once.
            lookAtIK.solver.OnPostUpdate += InitializeLookAtTarget;
        }
        /// <summary>
        /// Update the IK and held objects.
        /// </summary>
        public void Update()
        {
            // The IK solvers run first, held objects follow the solved hands, and transforms are
            // captured last so the output shows the final pose.
            for (int i = 0; i < solvers.Length; i++)
            {
                solvers[i].Step();
            }

            for (int i = 0; i < heldObjects.Length; i++)
            {
                if (heldObjects[i] != null)
                {
                    heldObjects[i].Set();
                }
            }

            DoBeforeTransformData();
            SetTransformData();
            //Update collision listeners.
            for (int i = 0; i < bodyParts.Length; i++)
            {
                bodyParts[i].collisionListener.Update();
            }
        }
        /// <summary>
        /// Set position, rotation, local position, and local rotation for the next physics step.
        /// </summary>
        public void SetTransformData()
        {
            positionsIndex = 0;
            rotationsIndex = 0;
            // The root goes in slot 0 of the packed arrays, and part i then goes in packed slot
            // i+1 but local slot i.
            AddTransform(go, 0);
            for (int i = 0; i < bodyParts.Length; i++)
            {
                AddTransform(bodyParts[i].go, i);
            }
        }

        private void AddTransform(GameObject go, int localIndex)
        {
            positions[positionsIndex] = go.transform.position.x;
            positions[positionsIndex + 1] = go.transform.position.y;
            positions[positionsIndex + 2] = go.transform.position.z;
            rotations[rotationsIndex] = go.transform.rotation.x;
            rotations[rotationsIndex + 1] = go.transform.rotation.y;
            rotations[rotationsIndex + 2] = go.transform.rotation.z;
            rotations[rotationsIndex + 3] = go.transform.rotation.w;
            forwards[positionsIndex] = go.transform.forward.x;
            forwards[positionsIndex + 1] = go.transform.forward.y;
            forwards[positionsIndex + 2] = go.transform.forward.z;
            localPositions[localIndex] = go.transform.localPosition;
            localRotations[localIndex] = go.transform.localRotation;
            // Advances by 3 for positions and forwards and by 4 for quaternion rotations, so after
            // n calls the indices are 3n and 4n.
            positionsIndex += 3;
            rotationsIndex += 4;
        }
        /// <summary>
        /// Initialize the look-at target.
        /// </summary>
        private void InitializeLookAtTarget()
        {
            Transform target = GetLookAtTarget();
            // Parenting the target to the replicant makes it move along with the body.
            target.parent = go.transform;
            lookAtIK.solver.target = target;
            lookAtIK.solver.target.position = GetInitialLookAtTargetPosition(GetHead().transform);
            //Only run this once.
            lookAtIK.solver.OnPostUpdate -= InitializeLookAtTarget;
        }
    }
    /// <summary>
    /// A cached body part of a cached replicant.
    /// </summary>
    public class CachedReplicantBodyPart : CachedObjectBase
    {
        /// <summary>
        /// Handles collisions for a replicant body part.
        /// </summary>
        public ReplicantCollisionListener collisionListener;

        public CachedReplicantBodyPart(int replicantID, GameObject go, int id, bool listenForCollisions) : base(go, id, CachedHumanoid.CATEGORY)
        {
            // Always adds a new listener, so building this twice on one GameObject attaches two
            // listeners.
            collisionListener = go.AddComponent<ReplicantCollisionListener>();
            collisionListener.Initialize(replicantID, listenForCollisions);
        }
        public override void ListenForCollisions(bool enter, bool stay, bool exit, int collisionTypes)
        {
            go.GetOrAddComponent<CollisionListener>().Init(id, enter, stay, exit, collisionTypes);
        }
    }
    /// <summary>
    /// A cached rigid body object.
    /// </summary>
    public class CachedRigidbodyObject : CachedObject
    {
        /// <summary>
        /// The object's Rigidbody.
        /// </summary>
        public Rigidbody rigidbody;
        /// <summary>
        /// The object's velocity.
        /// </summary>
        public Vector3 velocity => rigidbody == null ? Vector3.zero : rigidbody.velocity;
        /// <summary>
        /// The object's angular velocity.
        /// </summary>
        public Vector3 angular_velocity => rigidbody == null ? Vector3.zero : rigidbody.angularVelocity;
        /// <summary>
        /// The object's mass.
        /// </summary>
        public float mass => rigidbody == null ? 0 : rigidbody.mass;
        /// <summary>
        /// True if this the Rigidbody is sleeping.
        /// </summary>
        public bool sleeping => rigidbody == null || rigidbody.IsSleeping();
        public CachedRigidbodyObject(GameObject go, int id, string category) : base(go, id, category)
        {
            // May be null. The properties below then report zero velocity and zero mass, and the
            // object counts as sleeping.
            rigidbody = go.GetComponent<Rigidbody>();
        }
        /// <summary>
        /// The summed volume of the colliders' world bounds.
        /// </summary>
        public float GetVolume() => colliders.Sum(c => c.bounds.size.x * c.bounds.size.y * c.bounds.size.z);
    }
    /// <summary>
    /// A cached SMPL humanoid, which has morphable animations.
    /// </summary>
    public class CachedSmplHumanoid : CachedHumanoid
    {
        /// <summary>
        /// This object's blendshapes.
        /// </summary>
        private readonly SMPLBlendshapes smplBlendshapes;
        public CachedSmplHumanoid(GameObject go, int id) : base(go, id)
        {
            smplBlendshapes = go.GetComponentInChildren<SMPLBlendshapes>();
        }
        public override void AdvanceOneFrame()
        {
            base.AdvanceOneFrame();
            // Pose blendshapes are updated after the frame has been evaluated, so they match the
            // new pose.
            smplBlendshapes.setPoseBlendValues();
        }
    }
    /// <summary>
    /// A cached VR node.
    /// </summary>
    public class CachedVRNode : CachedRigidbodyObject
    {
        public CachedVRNode(GameObject go, int id) : base(go, id, "vr_node")
        {
        }
    }
    /// <summary>
    /// A cached Very Efficient Vehicle Physics vehicle.
    /// </summary>
    public class CachedVehicle : CachedRigidbodyObject
    {
        /// <summary>
        /// The vehicle's physics controller.
        /// </summary>
        public readonly EVP.VehicleController vehicle;
        public CachedVehicle(GameObject go, int id) : base(go, id, "vehicle")
        {
            vehicle = go.GetComponentInChildren<EVP.VehicleController>();
        }
    }
    /// <summary>
    /// A cached wheelchair replicant.
    /// </summary>
    public class CachedWheelchairReplicant : CachedReplicantBase
    {
        /// <summary>
        /// The wheelchair replicant.
        /// </summary>
        public readonly WheelchairReplicant wheelchairReplicant;
        public CachedWheelchairReplicant(GameObject go, int id) : base(go, id)
        {
            wheelchairReplicant = go.GetComponentInChildren<WheelchairReplicant>();
            // Starts the target rotation at the current yaw so the wheelchair doesn't turn when it
            // spawns.
            wheelchairReplicant.targetRotation = go.transform.eulerAngles.y;
            // The + 1 reserves packed slot 0 for the root. For example, 10 parts give 33 position
            // floats and 44 rotation floats.
            int bodyPartsLength = wheelchairReplicant.bodyParts.Length + 1;
            positions = new float[bodyPartsLength * 3];
            localPositions = new Vector3[bodyPartsLength];
            forwards = new float[bodyPartsLength * 3];
            rotations = new float[bodyPartsLength * 4];
            localRotations = new Quaternion[bodyPartsLength];
            // Cache the body parts.
            System.Random rng = new System.Random(this.id);
            // Every wheelchair body part listens for collisions, unlike the humanoid replicant,
            // whose hands and head do not.
            bodyParts = wheelchairReplicant.bodyParts.Select(b => new CachedReplicantBodyPart(this.id, b.gameObject, rng.Next(), true)).ToArray();
            solvers = new RootMotion.SolverManager[3];
            RootMotion.FinalIK.CCDIK[] ccdIk = go.GetComponentsInChildren<RootMotion.FinalIK.CCDIK>();
            // This assumes there are at least two CCDIK components. The first two found run before
            // the look-at solver.
            solvers[0] = ccdIk[0];
            solvers[1] = ccdIk[1];
            solvers[2] = go.GetComponentInChildren<RootMotion.FinalIK.LookAtIK>();
            SetTransformData();
        }
        public override GameObject GetHead()
        {
            return wheelchairReplicant.head.gameObject;
        }

        public override void SetStatus(byte status)
        {
            SendReplicantsCommand<CachedWheelchairReplicant>.SetStatus(id, status);
        }

        public override Transform GetHand(Robotics.Arm arm)
        {
            return arm == Robotics.Arm.left ? wheelchairReplicant.leftHand : wheelchairReplicant.rightHand;
        }
        public override Transform GetEffector(Robotics.Arm arm)
        {
            // There are no separate effector bones here, so the hand transform is used as the
            // effector.
            return GetHand(arm);
        }

        /// <summary>
        /// Called before transform data is retrieved.
        /// </summary>
        protected override void DoBeforeTransformData()
        {
            wheelchairReplicant.DoUpdate();
        }
        protected override Vector3 GetInitialLookAtTargetPosition(Transform head)
        {
            // The target sits at head height, 0.3 units forward in the wheelchair's local space.
            return go.transform.TransformPoint(new Vector3(0f, go.transform.InverseTransformPoint(head.transform.position).y, 0.3f));
        }
        /// <summary>
        /// Initialize the look-at target.
        /// </summary>
        protected override Transform GetLookAtTarget()
        {
            return wheelchairReplicant.lookAtTarget;
        }
    }
}
