/*
 * Sets up NVIDIA Flex actors of five kinds (cloth, fluid, fluid source, soft and solid) through
 * one generic SetFlexActor base, parameterised by actor and asset type. Each class supplies the
 * same hooks. SetActor sets actor flags and adds companion components, and SetMesh picks the asset
 * field that receives the mesh. SetAsset copies the command's tuning fields into the asset, and
 * AssignAsset binds the asset to the actor. The soft actor's AssignAsset also builds a scaled
 * skinned mesh so that rendering follows the particles.
 */
using System;
using Leap;
using Leap.Unity;
using Leap.Unity.Interaction.PhysicsHands;
using NaughtyAttributes;
using NVIDIA.Flex;
using UnityEngine;
using UnityEngine.AI;
using Behaviour = UnityEngine.Behaviour;

namespace RALSADEXInput
{
	[Serializable]
	public class SetFlexClothActor : SetFlexActor<FlexClothActor, FlexClothAsset>
	{
		public int mesh_tesselation = 1;
		public float stretch_stiffness = 0.1f;
		public float bend_stiffness = 0.1f;
		public float tether_stiffness;
        public float tether_give;
        public float pressure;
        public bool self_collide = false;
    
    
		protected override void SetActor(ref FlexClothActor actor, GameObject go)
		{
			actor.selfCollide = self_collide;
		}
        
		/// <summary>
		/// Disabling and then re-enabling the deformation component makes Unity run its OnDisable
		/// and OnEnable again, even when the component was already present and enabled.
		/// </summary>
		protected override void OnInitializedFlexActor(FlexClothActor actor, GameObject go)
		{
			FlexClothDeformation deformation = go.GetOrAddComponent<FlexClothDeformation>();
			deformation.enabled = false;
			deformation.enabled = true;
		}
        
		protected override void SetMesh(ref FlexClothAsset asset, Mesh mesh)
		{
			// Cloth stores the mesh as its reference mesh; the other kinds store it as a boundary
			// or surface mesh.
			asset.referenceMesh = mesh;
		}
        
		protected override void SetAsset(ref FlexClothAsset asset)
		{
			asset.meshTessellation = mesh_tesselation;
			asset.stretchStiffness = stretch_stiffness;
			asset.bendStiffness = bend_stiffness;
			asset.tetherStiffness = tether_stiffness;
            asset.tetherGive = tether_give;
            asset.pressure = pressure;
		}

		protected override void AssignAsset(FlexClothActor actor, FlexClothAsset asset, RALSADEX.CachedObject co)
		{
			actor.asset = asset;
		}
	}
	
	[Serializable]
	public class SetFlexFluidActor : SetFlexActor<FlexArrayActor, FlexArrayAsset>
	{
		public int max_particles = 10000;
		public float particle_spacing = 0.125f;
		public float mesh_expansion = 0f;
	
	
		protected override void SetActor(ref FlexArrayActor actor, GameObject go)
		{
			// Fluid particles collide with each other. FlexFluidRenderer is added only if missing
			// and is reused otherwise.
			actor.selfCollide = true;
			actor.fluid = true;
		
			go.GetOrAddComponent<FlexFluidRenderer>();
		}
        
		protected override void SetMesh(ref FlexArrayAsset asset, Mesh mesh)
		{
			asset.boundaryMesh = mesh;
		}
        
		protected override void SetAsset(ref FlexArrayAsset asset)
		{
			asset.particleSpacing = particle_spacing;
			asset.meshExpansion = mesh_expansion;
		}
        
		protected override void AssignAsset(FlexArrayActor actor, FlexArrayAsset asset, RALSADEX.CachedObject co)
		{
			actor.asset = asset;
		}
	}
	
	[Serializable]
	public class SetFlexFluidSourceActor : SetFlexActor<FlexSourceActor, FlexSourceAsset>
	{
		public float start_speed = 10f;
		public float lifetime = 2f;
		public int mesh_tesselation = 2;
	
		protected override void SetActor(ref FlexSourceActor actor, GameObject go)
		{
			// A static flag, so setting it affects the Flex manager as a whole, not just this
			// actor.
			RALSADEX.FlexManager.disableParticleData = true;
			actor.selfCollide = true;
			actor.fluid = true;
			actor.startSpeed = start_speed;
			actor.lifeTime = lifetime;
		
			go.GetOrAddComponent<FlexFluidRenderer>();
		
			// The GameObject must already have a Rigidbody. Making it kinematic with gravity off
			// stops physics from moving the source.
			Rigidbody rb = go.GetComponent<Rigidbody>();
			rb.isKinematic = true;
			rb.useGravity = false;
		}
        
		protected override void SetMesh(ref FlexSourceAsset asset, Mesh mesh)
		{
			asset.surfaceMesh = mesh;
		}
        
		protected override void SetAsset(ref FlexSourceAsset asset)
		{
			// The particle limit is fixed at 10000 here, whatever the command holds.
			asset.maxParticles = 10000;
			asset.meshTessellation = mesh_tesselation;
		}
        
		protected override void AssignAsset(FlexSourceActor actor, FlexSourceAsset asset, RALSADEX.CachedObject co)
		{
			actor.asset = asset;
		}
	}
    
	[Serializable]
	public class SetFlexSoftActor : SetFlexActor<FlexSoftActor, FlexSoftAsset>
	{
		public float volume_sampling = 2f;
		public float cluster_spacing = 0.2f;
		public float cluster_radius = 0.2f;
		public float cluster_stiffness = 0.2f;
		public float link_radius = 0.1f;
		public float link_stiffness = 0.5f;
		public float particle_spacing = 0.02f;
		public float surface_sampling = 0f;
		public float skinning_falloff = 1f;
		private FlexSoftSkinning fss;
	
		protected override void SetActor(ref FlexSoftActor actor, GameObject go)
		{
			actor.selfCollide = false;
		}
        
		protected override void SetMesh(ref FlexSoftAsset asset, Mesh mesh)
		{
			asset.boundaryMesh = mesh;
		}
        
		protected override void SetAsset(ref FlexSoftAsset asset)
		{
			asset.particleSpacing = particle_spacing;
			asset.volumeSampling = volume_sampling;
			asset.surfaceSampling = surface_sampling;
			asset.clusterRadius = cluster_radius;
			asset.clusterSpacing = cluster_spacing;
			asset.clusterStiffness = cluster_stiffness;
			asset.linkRadius = link_radius;
			asset.linkStiffness = link_stiffness;
		}
        
		protected override void AssignAsset(FlexSoftActor actor, FlexSoftAsset asset, RALSADEX.CachedObject co)
		{
			actor.asset = asset;
            
			//set up skinning so that the mesh visual follows the particles
			SkinnedMeshRenderer skinRenderer = actor.gameObject.GetOrAddComponent<SkinnedMeshRenderer>();
			// The skinned renderer takes its material from the object's existing Renderer.
			skinRenderer.sharedMaterial = actor.GetComponent<Renderer>().sharedMaterial;
            
			// Instantiate copies the shared mesh so the original stays untouched. Each vertex is
			// then multiplied by the local scale on each axis: (1, 2, 3) with scale (2, 2, 0.5)
			// becomes (2, 4, 1.5).
			Mesh skinnedMesh = UnityEngine.Object.Instantiate(actor.GetComponent<MeshFilter>().sharedMesh);
			Vector3[] scaledVerticies = new Vector3[skinnedMesh.vertices.Length];
			for (int i = 0; i < scaledVerticies.Length; i++)
			{
				scaledVerticies[i] = new Vector3(
					skinnedMesh.vertices[i].x * co.go.transform.localScale.x,
					skinnedMesh.vertices[i].y * co.go.transform.localScale.y,
					skinnedMesh.vertices[i].z * co.go.transform.localScale.z);
			}
			// Normals and bounds are recalculated because the vertices changed.
			skinnedMesh.vertices = scaledVerticies;
			skinnedMesh.RecalculateNormals();
			skinnedMesh.RecalculateBounds();
			skinRenderer.sharedMesh = skinnedMesh;
            
			// SkinningFalloff is assigned before Create, so the skinning is built with the
			// command's value.
			fss = actor.gameObject.GetOrAddComponent<FlexSoftSkinning>();
			fss.SkinningFalloff = skinning_falloff;
			fss.Create();

			// update segmentation colors
			RALSADEX.SimulationManager.Instance.sceneRoot.UpdateSegmentColor(co.go, co.color, co.category);
		}
	}
    
	[Serializable]
	public class SetFlexSolidActor : SetFlexActor<FlexSolidActor, FlexSolidAsset>
	{
		public float particle_spacing = 0.125f;
		public float mesh_expansion = 0f;
	
		protected override void SetActor(ref FlexSolidActor actor, GameObject go)
		{
			actor.selfCollide = false;
		}
        
		protected override void SetMesh(ref FlexSolidAsset asset, Mesh mesh)
		{
			asset.boundaryMesh = mesh;
		}
        
		protected override void SetAsset(ref FlexSolidAsset asset)
		{
			// These are the same spacing and expansion defaults the fluid actor uses, but solid
			// actors do not self-collide.
			asset.particleSpacing = particle_spacing;
			asset.meshExpansion = mesh_expansion;
		}
        
		protected override void AssignAsset(FlexSolidActor actor, FlexSolidAsset asset, RALSADEX.CachedObject co)
		{
			actor.asset = asset;
		}
	}
}
