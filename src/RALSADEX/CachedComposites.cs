using System;
using System.Collections.Generic;
using System.Linq;
using RALSADEX.Replicant;
using UnityEngine;

namespace RALSADEX
{
    /// <summary>
    /// Cached avatar that uses `SimpleBodyAvatar`.
    /// Simple body avatars are built from primitive shapes (like a capsule) that can change shape and color.
    /// </summary>
    public class CachedSimpleBodyAvatar : CachedSingleBodyAvatar
    {
        /// <summary>
        /// The camera's avatar.
        /// </summary>
        private readonly SimpleBodyAvatar avatar;
        /// <summary>
        /// The avatar's body type when the simulation starts.
        /// </summary>
        private readonly SimpleBodyAvatar.SimpleBodyType initialBody;
        /// <summary>
        /// The current visible avatar body type.
        /// </summary>
        public SimpleBodyAvatar.SimpleBodyType visible_body => avatar.bodyType;
        /// <summary>
        /// Cached segmentation colors and framebuffer IDs for each body type.
        /// </summary>
        private Dictionary<SimpleBodyAvatar.SimpleBodyType, CachedObject> bodies = new Dictionary<SimpleBodyAvatar.SimpleBodyType, CachedObject>();

        /// <summary>
        /// Each body type receives its own cached record so that switching the visible body later
        /// can reuse a stable segmentation entry instead of creating one.
        /// </summary>
        public CachedSimpleBodyAvatar(AvatarBase obj, int id, string avatarID) : base(obj, id, avatarID)
        {
            avatar = (SimpleBodyAvatar) obj;
            bodies = new Dictionary<SimpleBodyAvatar.SimpleBodyType, CachedObject>();
            var visibleBody = avatar.bodyType;
            // Seeding with the object ID makes the per-body annotation IDs the same on every run
            // for the same avatar ID.
            var random = new System.Random(id);
            foreach (SimpleBodyAvatar.SimpleBodyType bodyType in Enum.GetValues(typeof(SimpleBodyAvatar.SimpleBodyType)).Cast<SimpleBodyAvatar.SimpleBodyType>())
            {
                // The body has to be made visible before caching, because the CachedObject
                // constructor colours whatever avatar.VisibleBody currently returns.
                avatar.SetBody(bodyType);
                // Every body shares the avatar's single segmentation colour, while each one gets
                // its own random framebuffer ID.
                bodies.Add(bodyType, new CachedObject(avatar.VisibleBody, random.Next(), color, CATEGORY));
            }
            // Restores the body that was visible before the loop, because the loop leaves the last
            // enum value active.
            avatar.SetBody(visibleBody);
        }
    }
    /// <summary>
    /// Cached avatar that uses `AvatarBase`.
    /// This is a single-body avatar that is not animated.
    /// </summary>
    public class CachedSingleBodyAvatar : CachedAvatar
    {
        /// <summary>
        /// The segmentation color of this avatar. This value is unique to the avatar, regardless of
        /// the number of body parts they have.
        /// </summary>
        public readonly Color color;
        
        public CachedSingleBodyAvatar(AvatarBase obj, int id, string avatarID) : base(obj, id, avatarID)
        {
            // SetSegmentationColor may change id, so the adjusted value is written back over the
            // ID stored by the base constructor.
            SimulationManager.Instance.sceneRoot.SetSegmentationColor(obj.gameObject, ref id, out color, CATEGORY);
            this.id = id;
        }


        public sealed override void ListenForCollisions(bool enter, bool stay, bool exit, int collisionTypes)
        {
            // Only the avatar's root GameObject gets a listener, so collisions on child objects
            // are not reported separately.
            go.GetOrAddComponent<CollisionListener>().Init(id, enter, stay, exit, collisionTypes);
        }
    }
    /// <summary>
    /// A composite object; a GameObject with multiple rigidbodies.
    /// </summary>
    public class CachedCompositeObject : CachedModel
    {
        /// <summary>
        /// The composite object's sub-objects. This list is updated per-frame, which is required due to the dynamic nature of composite objects.
        /// </summary>
        public List<CachedSubObject> subObjects = new List<CachedSubObject>();

        /// <summary>
        /// Every child Rigidbody except the root's own becomes a sub-object. The order of
        /// GetComponentsInChildren decides which random ID each child receives.
        /// </summary>
        public CachedCompositeObject(GameObject go, int id, string modelName, string category, string url, float scaleFactor) : base(go, id, modelName, category, url, scaleFactor)
        {
            // Seeding with the parent ID keeps the sub-object IDs repeatable, as long as the
            // hierarchy order stays the same.
            System.Random random = new System.Random(this.id);
            foreach (Rigidbody r in go.GetComponentsInChildren<Rigidbody>())
            {
                // Skips the root rigidbody, which this object already represents.
                if(r.Equals(rigidbody)) continue;
                // The ID is drawn before the type is chosen, so the ID sequence does not depend on
                // the joint kind.
                var annotationID = random.Next(); 
                CachedSubObject c;
                var hingeJoint = r.GetComponent<HingeJoint>();
                if (hingeJoint != null)
                {
                    // A hinge is classified by its flags in priority order: motor first, then
                    // spring, then a plain hinge. A hinge with both flags set is cached as a
                    // motor.
                    if (hingeJoint.useMotor)
                    {
                        c = new CachedMotor(id, r.gameObject, annotationID, category, hingeJoint);
                    }
                    else if (hingeJoint.useSpring)
                    {
                        c = new CachedSpring(id, r.gameObject, annotationID, category, hingeJoint);
                    }
                    else
                    {
                        c = new CachedHinge(id, r.gameObject, annotationID, category, hingeJoint);
                    }
                }
                else
                {
                    // A Light is only checked when there is no hinge, and a configurable joint is
                    // only checked when there is neither.
                    var light = r.GetComponent<Light>();
                    if (light != null)
                    {
                        c = new CachedLight(id, r.gameObject, annotationID, category, light);
                    }
                    else
                    {
                        var config = r.GetComponent<ConfigurableJoint>();
                        if (config != null)
                        {
                            c = new CachedConfigureableJoint(id, r.gameObject, annotationID, category, config);
                        }
                        else
                        {
                            c = new CachedSubObject(id, r.gameObject, annotationID, category);
                        }
                    }
                }
                // The sub-object is registered with the scene root as well as added to this list,
                // so it can be looked up on its own by ID.
                SimulationManager.Instance.sceneRoot.CacheSubObject(c);
                subObjects.Add(c);
            }
            
            // This subscribes to a scene-wide event, so the handler has to filter for this
            // object's own GameObject.
            SimulationManager.Instance.sceneRoot.onDestroyEarly += OnDestroyEarly;
        }
        
        /// <summary>
        /// Prevent this composite object from sending updates. The simulation is about to end.
        /// </summary>
        /// <param name="go">The destroyed object.</param>
        private void OnDestroyEarly(GameObject go)
        {
            // The event fires for every destroyed object, so any other object is ignored here.
            if (!go.Equals(this.go)) return;
            // Clearing the list stops sub-object updates from being sent after the parent has been
            // destroyed.
            subObjects.Clear();
            // Unsubscribes so the scene root no longer keeps this instance alive once its
            // GameObject is gone.
            SimulationManager.Instance.sceneRoot.onDestroyEarly -= OnDestroyEarly;
        }
    }
    /// <summary>
    /// A sub-object with a configure-able joint.
    /// </summary>
    public class CachedConfigureableJoint : CachedSubObject
    {
        /// <summary>
        /// The configureable joint.
        /// </summary>
        public readonly ConfigurableJoint joint;
        public CachedConfigureableJoint(int parentID, GameObject go, int id, string category, ConfigurableJoint joint) : base(parentID, go, id, category)
        {
            this.joint = joint;
        }
    }
    /// <summary>
    /// A sub-object with a hinge joint.
    /// </summary>
    public class CachedHinge : CachedSubObject
    {
        /// <summary>
        /// The hinge joint.
        /// </summary>
        public readonly HingeJoint hinge;
        public CachedHinge(int parentID, GameObject go, int id, string category, HingeJoint hinge) : base(parentID, go, id, category)
        {
            this.hinge = hinge;
        }
    }
    /// <summary>
    /// A sub-object hinge joint that uses a motor.
    /// </summary>
    public class CachedMotor : CachedHinge
    {
        public CachedMotor(int parentID, GameObject go, int id, string category, HingeJoint hinge) : base(parentID, go, id, category, hinge)
        {
        }
        /// <summary>
        /// Set the motor.
        /// </summary>
        /// <param name="targetVelocity">The angular velocity of the motor.</param>
        /// <param name="force">The motor force.</param>
        public void SetMotor(float targetVelocity, float force)
        {
            // JointMotor is a struct, so the whole motor is reassigned for the change to take
            // effect, and freeSpin is carried over unchanged.
            hinge.motor = new JointMotor
            {
                targetVelocity = targetVelocity,
                force = force,
                freeSpin = hinge.motor.freeSpin
            };
        }
    }
    /// <summary>
    /// A sub-object hinge joint that uses a spring.
    /// </summary>
    public class CachedSpring : CachedHinge
    {
        public CachedSpring(int parentID, GameObject go, int id, string category, HingeJoint hinge) : base(parentID, go, id, category, hinge)
        {
        }
        /// <summary>
        /// Set the spring.
        /// </summary>
        /// <param name="targetPosition">The spring position of the hinge.</param>
        /// <param name="damper">The spring damper.</param>
        /// <param name="springForce">The spring force.</param>
        public void SetSpring(float targetPosition, float damper, float springForce)
        {
            // JointSpring is a struct copy, so editing it does nothing until it is written back to
            // hinge.spring.
            JointSpring spring = hinge.spring;
            spring.targetPosition = targetPosition;
            spring.damper = damper;
            spring.spring = springForce;
            hinge.spring = spring;
        }
    }
    /// <summary>
    /// A sub-object light.
    /// </summary>
    public class CachedLight : CachedSubObject
    {
        /// <summary>
        /// The light.
        /// </summary>
        public readonly Light light;
        public CachedLight(int parentID, GameObject go, int id, string category, Light light) : base(parentID, go, id, category)
        {
            this.light = light;
        }
    }
    /// <summary>
    /// A sub-object inside of a composite object.
    /// </summary>
    public class CachedSubObject : CachedRigidbodyObject
    {
        /// <summary>
        /// The framebuffer ID of the parent model.
        /// </summary>
        public int parentID;
        public CachedSubObject(int parentID, GameObject go, int id, string category) : base(go, id, category)
        {
            this.parentID = parentID;
        }
    }
}
