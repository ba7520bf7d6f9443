/*
 * Defines commands that each act on one object, found by integer id in the scene root's cache.
 * ObjectCommand.Do fetches the entry and calls DoObject only when it exists and is a CachedObject,
 * then marks the command done either way. FlexObjectCommand also requires a FlexActor on the
 * object's root GameObject and passes it to DoFlex; the drone and humanoid bases narrow the cached
 * type through ObjectTypeCommand. The concrete commands change transforms, rigidbody forces,
 * joints, navigation obstacles, Flex, Obi and drone state. When a second object is looked up by id
 * and not found, the command logs and returns rather than throwing.
 */
using System;
using Clatter.Core;
using Newtonsoft.Json;
using NVIDIA.Flex;
using RALSADEX;
using UnityEngine;
using Random = UnityEngine.Random;

namespace RALSADEXInput
{
	public class CreateObiColliders : ObjectCommand
	{
		protected override void DoObject(RALSADEX.CachedObject co)
		{
			// The Obi manager singleton receives the object's GameObject and does the collider
			// creation.
			RALSADEX.Obi.ObiManager.Instance.CreateObiColliders(co.go);
		}
	}

	/// <summary>
	/// Command to destroy an object
	/// </summary>
	
	public class DestroyObject : ObjectCommand
	{
		/// <summary>
		/// Static hook shared by all instances and raised after every run, including when no scene
		/// exists and nothing was destroyed.
		/// </summary>
		public static Action onDestroy = null;
    
		protected override void DoObject(RALSADEX.CachedObject co)
		{
            if (RALSADEX.SimulationManager.Instance.sceneRoot == null)
            {
                SendLogMessages.LogWarning("Couldn't destroy objects because there isn't a scene yet.", this.GetType());
            }
            else
            {
				// For a composite, each sub-object is removed from the cache by its own id first,
				// and the composite's own entry last.
				if (co is CachedCompositeObject)
				{
					CachedCompositeObject ccobj = co as CachedCompositeObject;

					for (int i = 0; i < ccobj.subObjects.Count; i++)
					{
						RALSADEX.SimulationManager.Instance.sceneRoot.DestroyInCache(ccobj.subObjects[i].id);
					}
				}
				// Uses the command's id, which is the key GetObject already resolved to co.
				RALSADEX.SimulationManager.Instance.sceneRoot.DestroyInCache(id);
            }

			onDestroy?.Invoke();
		}
	}

	public class AttachEmptyObject : EmptyObjectCommand
	{
		public Vector3 position;
		
		/// <summary>
		/// Creates a child GameObject under the object and stores its transform under
		/// empty_object_id, which is where TeleportEmptyObject looks it up. position is local to
		/// the parent.
		/// </summary>
		protected override void DoObject(RALSADEX.CachedObject co)
		{
			GameObject empty_obj = new GameObject();
			empty_obj.name = "empty_object_" + empty_object_id.ToString();
			empty_obj.transform.parent = co.go.transform;
			empty_obj.transform.localPosition = position;
			co.emptyObjects.Add(empty_object_id, empty_obj.transform);
		}
	}

	/// <summary>
	/// Shared base that supplies the key under which a helper transform is stored in the object's
	/// emptyObjects.
	/// </summary>
	public abstract class EmptyObjectCommand : ObjectCommand
	{
		public int empty_object_id;
	}

	public class TeleportEmptyObject : EmptyObjectCommand
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public bool absolute = true;
		


		protected override void DoObject(RALSADEX.CachedObject co)
		{
			// An unknown id logs an error and leaves every transform unchanged.
			if (!co.emptyObjects.ContainsKey(empty_object_id))
			{
				SendLogMessages.LogError("Empty object " + empty_object_id.ToString() + " doesn't exist or isn't attached to " + co.id.ToString(), GetType());
				return;
			}

			Transform t = co.emptyObjects[empty_object_id];

			// absolute chooses a world-space position over one relative to the parent; rotation is
			// applied as a local rotation in both cases.
			if (absolute)
			{
				t.position = position;
			}
			else
			{
				t.localPosition = position;
			}

			t.localRotation = rotation;
		}
	}
	
	public class EnableNavMeshObstacle : ObjectCommand
	{
		public bool enable;

		protected override void DoObject(RALSADEX.CachedObject co)
		{
			// The true argument includes inactive children in the search. Only the first obstacle
			// found is toggled, and an object with none is left alone without a log.
			UnityEngine.AI.NavMeshObstacle nms = co.go.GetComponentInChildren<UnityEngine.AI.NavMeshObstacle>(true);
			if (nms == null)
			{
				return;
			}

			nms.enabled = enable;
		}
	}









	/// <summary>
	/// Command to apply a force to a Flex object
	/// </summary>
	
	public class ApplyForceToFlexObject : FlexObjectCommand
	{
		/// <summary>
		/// -1 applies the impulse to the whole actor; any other value indexes the actor's particles
		/// and is mapped through actor.indices before the call.
		/// </summary>
		public int particle = -1;
		public Vector3 force;
    
		protected override void DoFlex(RALSADEX.CachedObject co, FlexActor actor)
		{
			if (particle == -1)
			{
				actor.ApplyImpulse(force, -1);
			}
			else if (particle < actor.particles.Length)
			{
				actor.ApplyImpulse(force, actor.indices[particle]);
			}
			else
			{
				// This throws instead of logging, so the exception leaves Do before isDone is set.
				throw new ArgumentException(string.Format("Force on particle {0} exceeds number of particles in Flex actor {1}", particle, actor.particles.Length));
			}
		}
	}
    
	/// <summary>
	/// Command to apply multiple Forces to a Flex object
	/// </summary>
	[Serializable]
	public class ApplyForcesToFlexObjectBase64 : FlexObjectCommand
	{
		/// <summary>
		/// Base64 of packed 32-bit floats, four per entry: force x, y, z, then the particle index
		/// stored as a float.
		/// </summary>
		public string forces_and_ids_base64;

		protected override void DoFlex(RALSADEX.CachedObject co, FlexActor actor)
		{
			var forces_and_ids = DecodeBase64ForcesAndIds(forces_and_ids_base64);
		
			// GetLength(0) is the entry count. Each entry follows the rules of
			// ApplyForceToFlexObject, and an out-of-range index throws after earlier entries were
			// already applied.
			for (int i = 0; i < forces_and_ids.GetLength(0); i++)
			{
				Vector3 force = new Vector3(forces_and_ids[i, 0], forces_and_ids[i, 1], forces_and_ids[i, 2]);
				// The cast truncates, so an index must be encoded as a whole float such as -1.0 or
				// 3.0.
				int particle = (int)forces_and_ids[i, 3];
            
				if (particle == -1)
				{
					actor.ApplyImpulse(force, -1);
				}
				else if (particle < actor.particles.Length)
				{
					actor.ApplyImpulse(force, actor.indices[particle]);
				}
				else
				{
					throw new ArgumentException(string.Format("Force on particle {0} exceeds number of particles in Flex actor {1}", particle, actor.particles.Length));
				}
			}
		
		}
    
		/// <summary>
		/// Copies the raw bytes into a rows-by-4 float array in row-major order, in the machine's
		/// byte order. Example: 32 bytes give 32 / 4 / 4 = 2 rows, with bytes 0-15 filling row 0
		/// and bytes 16-31 filling row 1. A length that is not a multiple of 16 rounds the row
		/// count down, so BlockCopy is asked for more bytes than the array holds and throws.
		/// </summary>
		private float[,] DecodeBase64ForcesAndIds(string forcesAndIdsBase64)
		{
			// decode as bytes
			var body = Convert.FromBase64String(forcesAndIdsBase64);
        
			// 4 bytes per float
			// 4 floats per set of forces and id
			// n sets of forces and id
			float[,] data = new float[(body.Length / 4) / 4, 4];
			Buffer.BlockCopy(body, 0, data, 0, body.Length);

			return data;
		}
	}
    
	[Serializable]
	public class AssignFlexContainer : FlexObjectCommand
	{
		public int container_id;

		public bool fluid_container = false;
		public string fluid_type = "water";
	
	
		protected override void DoFlex(RALSADEX.CachedObject co, FlexActor actor)
		{
			// An unknown container id logs a warning and returns before any change, so the actor
			// is not rebuilt.
			if (!FlexManager.Instance.containers.ContainsKey(container_id))
			{
				SendLogMessages.LogWarning("no container found with ID: " + container_id.ToString(), GetType());
				return;
			}
        
			actor.container = FlexManager.Instance.containers[container_id];

			// The material is set on the container object, not on the actor. An unknown fluid_type
			// falls back to the water material under Resources/Flex.
			if (fluid_container)
			{
				Material fluidMat = Resources.Load<Material>("Flex/" + fluid_type);

				if (fluidMat != null)
				{
					actor.container.fluidMaterial = fluidMat;
				}
				else
				{
					SendLogMessages.LogWarning("No fluid type found named: " + fluid_type + ", using water", GetType());
					actor.container.fluidMaterial = Resources.Load<Material>("Flex/water");
				}

			}
        
			// The rebuild runs after both the container and the material have been assigned.
			FlexManager.RebuildActor(co, actor, null);
		}
	}
    
	[Serializable]
	public class DestroyFlexObject : FlexObjectCommand
	{
		protected override void DoFlex(RALSADEX.CachedObject co, FlexActor actor)
		{
			// Destroys the Flex asset object first, then the actor, then removes the cache entry
			// by the command's id.
			UnityEngine.Object.Destroy(actor.asset);
			actor.DestroyActor();
        
			RALSADEX.SimulationManager.Instance.sceneRoot.DestroyInCache(this.id);
		}
	}







	public abstract class FlexObjectCommand : ObjectCommand
	{
		protected abstract void DoFlex(RALSADEX.CachedObject co, FlexActor actor);
    
		/// <summary>
		/// Only the root GameObject is searched, not its children. Without a FlexActor there, a
		/// warning is logged and DoFlex never runs.
		/// </summary>
		protected sealed override void DoObject(RALSADEX.CachedObject co)
		{
			FlexActor fa = co.go.GetComponent<FlexActor>();
			if (fa == null)
			{
				SendLogMessages.LogWarning("No FlexActor component found for " + id.ToString(), GetType());
				return;
			}
			DoFlex(co, fa);
		}
	}
    
	public class SetFlexObjectMass : FlexObjectCommand
	{
		public float mass;

		protected override void DoFlex(RALSADEX.CachedObject co, FlexActor actor)
		{
			// mass is a total spread evenly over the particles: mass 2 on an actor with 100
			// particles gives a massScale of 0.02. The asset is rebuilt after the change.
			actor.massScale = mass / actor.particles.Length;
			actor.asset.Rebuild();
		}
	}
    
	public class SetFlexParticleFixed : FlexObjectCommand
	{
		public bool is_fixed;
		public int particle_id;

		protected override void DoFlex(RALSADEX.CachedObject co, FlexActor actor)
		{
			// particle_id is passed straight to the asset with no range check in this class; the
			// rebuild follows the flag change.
			actor.asset.FixedParticle(particle_id, is_fixed);
			actor.asset.Rebuild();
		}
	}
	public class SetFlexParticlesMass : FlexObjectCommand
	{
		public float mass;
		protected override void DoFlex(RALSADEX.CachedObject co, FlexActor actor)
		{
			// Unlike SetFlexObjectMass, the value is used as the massScale as given, not divided
			// by the particle count: mass 2 gives 2.
			actor.massScale = mass;
			actor.asset.Rebuild();
		}
    
	}
    






	public class IgnoreCollisions : ObjectCommand
	{
		public int other_id;
		public bool ignore = true;
    
		protected override void DoObject(RALSADEX.CachedObject co)
		{
			bool found;
			RALSADEX.CachedObjectBase other = RALSADEX.SimulationManager.Instance.sceneRoot.GetCachedObject(other_id, out found);
			if (found)
			{
				// Every collider of this object is paired with every collider of the other one: 3
				// and 2 colliders give 6 calls. Sending ignore as false re-enables collision for
				// the same pairs.
				for (int i = 0; i < co.colliders.Length; i ++)
				{
					for (int j = 0; j < other.colliders.Length; j++)
					{
						Physics.IgnoreCollision(co.colliders[i], other.colliders[j], ignore);
					}
				}
			}
			else
			{
				SendLogMessages.LogError("Could not find object in cache with ID: " + other_id.ToString(), GetType());
			}
		}
	}
	public class IgnoreLeapMotionPhysicsHelpers : ObjectCommand
	{
		protected override void DoObject(RALSADEX.CachedObject co)
		{
			// An active VR rig is required; without one an error is logged and no component is
			// added.
			if (RALSADEX.VR.VRManager.Instance.activeVRRig == null)
			{
				SendLogMessages.LogError("There's no VR rig in the scene!", GetType());
				return;
			}
			
			co.go.AddComponent<Leap.Unity.Interaction.PhysicsHands.PhysicsIgnoreHelpers>();
		}
	}

	public class MakeNavMeshObstacle : ObjectCommand
	{
		public Utils.CarveType carve_type;
		public float scale = 1.0f;
		public Utils.CarveShape shape = Utils.CarveShape.box;

		protected override void DoObject(RALSADEX.CachedObject co)
		{
			// Uses scale 1 and a box shape unless the command overrides them.
			Utils.AddNavMeshObstacle(co.go, carve_type, scale, shape);
		}
	}

	public abstract class ObjectCommand : Command
	{
		/// <summary>
		/// Cache key of the target object.
		/// </summary>
		public int id;

		protected abstract void DoObject(RALSADEX.CachedObject co);

		public override void Do()
		{
			RALSADEX.CachedObject co = GetObject();
			if (co != null)
			{
				DoObject(co);
			}
			// isDone is set even when the lookup failed, so a missing or wrongly typed object ends
			// the command after a logged error.
			isDone = true;
		}

		/// <summary>
		/// Reports two failures with separate errors: an id that is not in the cache, and an entry
		/// of some other CachedObjectBase type. Both return null.
		/// </summary>
		protected RALSADEX.CachedObject GetObject()
		{
			bool found;
			RALSADEX.CachedObjectBase cachedObject = RALSADEX.SimulationManager.Instance.sceneRoot.GetCachedObject(id, out found);
			if (!found)
			{
				SendLogMessages.LogError("Could not find object in cache with ID: " + id.ToString(), GetType());
				return null;
			}

			if (!(cachedObject is RALSADEX.CachedObject))
			{
				SendLogMessages.LogError("Object " + id.ToString() + " is of type " + cachedObject.GetType()?.ToString() + ", not CachedObject", GetType());
				return null;
			}

			return (RALSADEX.CachedObject)cachedObject;
		}
	}

	public class ObjectLookAt : ObjectCommand
	{
		public int other_object_id;
		protected override void DoObject(RALSADEX.CachedObject co)
		{
			bool found;
			// The target may be any cached type, because only its GameObject's transform is used.
			// LookAt turns this object's forward axis toward the target's position.
			RALSADEX.CachedObjectBase other = RALSADEX.SimulationManager.Instance.sceneRoot.GetCachedObject(other_object_id, out found);
			if (!found)
			{
				SendLogMessages.LogWarning("Object with ID " + other_object_id.ToString() + " not found.", GetType());
				return;
			}

			co.go.transform.LookAt(other.go.transform);
		}
	}
	public class ObjectLookAtPosition : ObjectCommand
	{
		public Vector3 position;
    
		protected override void DoObject(RALSADEX.CachedObject co)
		{
			// position is a world-space point.
			co.go.transform.LookAt(position);
		}
	}









	/// <summary>
	/// Adds a constant force and torque to an object
	/// </summary>

	public class AddConstantForce : ObjectTypeCommand<CachedRigidbodyObject>
	{
		public Vector3 force = Vector3.zero;
		public Vector3 relative_force = Vector3.zero;
		public Vector3 torque = Vector3.zero;
		public Vector3 relative_torque = Vector3.zero;
    
		protected override void DoType(CachedRigidbodyObject co)
		{
			// An existing ConstantForce is reused, so each run overwrites all four vectors, and
			// fields left at their zero defaults clear earlier values.
			ConstantForce cf = co.go.GetOrAddComponent<ConstantForce>();
			cf.force = force;
			cf.relativeForce = relative_force;
			cf.torque = torque;
			cf.relativeTorque = relative_torque;
		}
	}


    /// <summary>
    /// Sets the objects joint to a fixed joint
    /// </summary>
    public class AddFixedJoint : ObjectTypeCommand<CachedRigidbodyObject>
    {
	    /// <summary>
	    /// -1 marks an unbreakable joint; any other value is used as the break threshold.
	    /// </summary>
	    public float break_force = -1.0f;
	    public float break_torque = -1.0f;
	    public int parent_id;
	    
	    protected override void DoType(CachedRigidbodyObject co)
	    {
		    bool hasParent;
		    CachedObjectBase parentObject = RALSADEX.SimulationManager.Instance.sceneRoot.GetCachedObject(this.parent_id, out hasParent);
		    
		    if (!hasParent)
		    {
			    SendLogMessages.LogError("Parent object not found: " + this.parent_id.ToString(), this.GetType());
			    return;
		    }

		    if (!(parentObject is CachedRigidbodyObject))
		    {
			    SendLogMessages.LogError("Parent object " + this.parent_id + " doesn't have a rigidbody.", GetType());
			    return;
		    }
		    
		    // The sentinel is replaced on the command's own fields, so a second Do on the same
		    // instance sees Infinity, not -1.
		    if (this.break_force == -1.0f) {this.break_force = Mathf.Infinity; }
		    if (this.break_torque == -1.0f) {this.break_torque = Mathf.Infinity;}
		    
		    // An existing FixedJoint is reused and reconnected rather than duplicated.
		    FixedJoint fj = co.go.GetOrAddComponent<FixedJoint>();
		    fj.breakForce = break_force;
		    fj.breakTorque = break_torque;
		    fj.connectedBody = ((CachedRigidbodyObject)parentObject).rigidbody;
	    }
    }



    public class AddFloorplanFloodBuoyancy : ObjectTypeCommand<CachedRigidbodyObject>
	{
		protected override void DoType(CachedRigidbodyObject co)
		{
			// Kinematic with gravity off, so the physics engine stops moving the body.
			co.rigidbody.isKinematic = true;
			co.rigidbody.useGravity = false;
			

			LuxWater_SetToGerstnerHeight instance = co.go.AddComponent<LuxWater_SetToGerstnerHeight>();

			// All settings of the added component are fixed here; the command has no fields.
			instance.Damping = new Vector3(0.1f, 0.1f, 0.1f);
			instance.TimeOffset = -0.5f;
			instance.WaterMaterial = Resources.Load<Material>("LuxWater/water generic displacement sample");
					
			instance.ManagedWaterProjectors = new Transform[0];
			
			instance.AddCircleAnim = true;
			instance.Radius = 0f;
			instance.Speed = 0f;
		}
	}
	public class ApplyForceAtPosition : ObjectTypeCommand<CachedRigidbodyObject>
	{
		public Vector3 force = Vector3.zero;
		public Vector3 position = Vector3.zero;

		protected override void DoType(CachedRigidbodyObject co)
		{
			// An impulse at a world-space point; a point off the centre of mass adds torque as
			// well as linear motion.
			co.rigidbody.AddForceAtPosition(force, position, UnityEngine.ForceMode.Impulse);
		}
	}
	
	public class ApplyForceMagnitudeToObject : ObjectTypeCommand<CachedRigidbodyObject>
	{
		public float magnitude;
		protected override void DoType(CachedRigidbodyObject co)
		{
			
			// Constraints are cleared first so that frozen axes do not block the push. The impulse
			// runs along the current forward axis: magnitude 5 facing (0,0,1) gives an impulse of
			// (0,0,5).
			co.rigidbody.constraints = RigidbodyConstraints.None;
			co.rigidbody.AddForce(co.go.transform.forward * magnitude, ForceMode.Impulse);
		}
	}
	
	public class ApplyForceToObiCloth : ObjectTypeCommand<RALSADEX.Obi.CachedObiCloth>
	{
		public Vector3 force = Vector3.zero;
		public RALSADEX.Obi.ForceMode force_mode = RALSADEX.Obi.ForceMode.impulse;
        
		protected override void DoType(RALSADEX.Obi.CachedObiCloth co)
		{
			// force_mode is the Obi ForceMode enum, not Unity's; its default is impulse.
			co.actor.AddForce(force, force_mode);
		}
	}
	
	
	public class ApplyForceToObject : ObjectTypeCommand<CachedRigidbodyObject>
	{
		public Vector3 force = Vector3.forward;
        
		protected override void DoType(CachedRigidbodyObject co)
		{
			// Clearing constraints unfreezes every axis for good, not only for this push.
			co.rigidbody.constraints = RigidbodyConstraints.None;
			// apply an impulse force to an object
			co.rigidbody.AddForce(force, ForceMode.Impulse);
		}
	}

	public class ApplyTorqueToObiCloth : ObjectTypeCommand<RALSADEX.Obi.CachedObiCloth>
	{
		public Vector3 torque = Vector3.zero;
		public RALSADEX.Obi.ForceMode force_mode = RALSADEX.Obi.ForceMode.impulse;
        
		protected override void DoType(RALSADEX.Obi.CachedObiCloth co)
		{
			co.actor.AddTorque(torque, force_mode);
		}
	}

	public class ApplyTorqueToObject : ObjectTypeCommand<CachedRigidbodyObject>
	{
		public Vector3 torque = Vector3.one;

		protected override void DoType(CachedRigidbodyObject co)
		{
			// apply an impulse torque to an object
			co.rigidbody.AddTorque(torque, ForceMode.Impulse);
		}
	}




	public abstract class DroneCommand : ObjectTypeCommand<CachedDrone>
	{
		/// <summary>
		/// Sealed so that drone commands keep the base lookup path and supply only DoType.
		/// </summary>
		public sealed override void Do()
		{
			base.Do();
		}
	}

	public class ApplyDroneDrive : DroneCommand
	{
		/// <summary>
		/// The int goes to the drone's input method as is; the turn and lift commands below do the
		/// same.
		/// </summary>
		public int force;

		protected override void DoType(CachedDrone co)
		{
			co.drone.DriveInput(force);
		}
	}

	public class ApplyDroneLift : DroneCommand
	{
		public int force;

		protected override void DoType(CachedDrone co)
		{
			co.drone.LiftInput(force);
		}
	}

	public class ApplyDroneTurn : DroneCommand
	{
		public int force;

		protected override void DoType(CachedDrone co)
		{
			co.drone.TurnInput(force);
		}
	}


	public class ParentAvatarToDrone : DroneCommand
	{
		public string avatar_id = "a";
		private AvatarBase avatar;
		protected override void DoType(CachedDrone co)
		{
			if (!RALSADEX.SimulationManager.Instance.sceneRoot.avatars.ContainsKey(avatar_id))
			{
				SendLogMessages.LogError("Could not find avatar with ID: " + avatar_id, GetType());
				return;
			}

			avatar = RALSADEX.SimulationManager.Instance.sceneRoot.avatars[avatar_id];
			// The avatar is parented to a descendant named FPSView at any depth, then snapped to
			// its origin with identity rotation.
			Transform fpsCameraTransform = co.go.transform.FindDeepChild("FPSView");
			avatar.transform.parent = fpsCameraTransform;
			avatar.transform.localPosition = Vector3.zero;
			avatar.transform.localRotation = Quaternion.identity;
			
		}
	}

	public class SetDroneMotor : DroneCommand
	{
		public bool motor_on = true;

		protected override void DoType(CachedDrone co)
		{
			co.drone.motorOn = motor_on;
		}
	}

	public class SetDroneSpeed : DroneCommand
	{
		public float forward_speed = 3.0f;
		public float backward_speed = 3.0f;

		protected override void DoType(CachedDrone co)
		{
			// Both speeds are written together, so a value left out of the command resets that
			// speed to 3.
			co.drone.forwardSpeed = forward_speed;
			co.drone.backwardSpeed = backward_speed;
		}
	}











	public abstract class HumanoidCommand : ObjectTypeCommand<CachedHumanoid>
	{
		/// <summary>
		/// The default does nothing; each humanoid command overrides it.
		/// </summary>
		protected override void DoType(CachedHumanoid co)
		{

		}
	}

	public class DestroyHumanoid : HumanoidCommand
	{
		protected override void DoType(CachedHumanoid co)
		{
			// The animation is stopped before the cache entry is destroyed.
			co.StopAnimation();
			RALSADEX.SimulationManager.Instance.sceneRoot.DestroyInCache(co.id);
		}
	}
	
	public class PlayHumanoidAnimation : HumanoidCommand
	{
		public string name;
		/// <summary>
		/// framerate -1 and forward are passed through to SetAnimation unchanged.
		/// </summary>
		public int framerate = -1;
		public bool forward = true;

		protected override void DoType(CachedHumanoid co)
		{
			// The clip must already be in the AssetBundleCommand cache under name; its looping
			// flag is passed on to SetAnimation.
			var clip = AssetBundleCommand<AnimationClip>.cache[name].obj;

			co.SetAnimation(name, framerate, forward, clip.isLooping);
			// Frame advance is hooked to both stepping paths. Playing again first stops the earlier
			// animation in SetAnimation, which removes its handlers.
			StepPhysics.onStep += co.AdvanceOneFrame;
			NetworkManager.onSimulatePhysics += co.AdvanceOneFrame;
		}
	}



	

}
