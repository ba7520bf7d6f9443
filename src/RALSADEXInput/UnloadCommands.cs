/*
 * Frees memory through two commands. UnloadAssetBundles looks up the bundle type and calls that
 * type's static unload method. UnloadUnusedAssets runs as a coroutine and reports done only after
 * Unity's unused-asset sweep and a garbage collection have finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RALSADEXInput
{
	/** Unload Asset Bundles. */
	 public class UnloadAssetBundles : Command
	{
		public enum AssetBundleType
		{
			models,
			materials,
			scenes,
			skyboxes,
			humanoids,
			humanoid_animations
		}

		public AssetBundleType bundle_type;

		/// <summary>
		/// Models and humanoids call the same GameObject unload, and materials and skyboxes share
		/// the Material one, so unloading one of a pair also unloads the other.
		/// </summary>
		private static readonly Dictionary<AssetBundleType, Action> UNLOAD_ACTIONS = new Dictionary<AssetBundleType, Action>
		{
			{ AssetBundleType.models, AssetBundleCommand<GameObject>.UnloadAssetBundles },
			{ AssetBundleType.materials, AssetBundleCommand<Material>.UnloadAssetBundles },
			{ AssetBundleType.scenes, AssetBundleCommand<string>.UnloadAssetBundles },
			{ AssetBundleType.skyboxes, AssetBundleCommand<Material>.UnloadAssetBundles },
			{ AssetBundleType.humanoids, AssetBundleCommand<GameObject>.UnloadAssetBundles },
			{ AssetBundleType.humanoid_animations, AssetBundleCommand<AnimationClip>.UnloadAssetBundles },
		};	

		public override void Do()
		{
			UNLOAD_ACTIONS[bundle_type]?.Invoke();

			isDone = true;
		}
	}

	/** Unload all unused assets from memory. */
	 public class UnloadUnusedAssets : Command
	{
		public override void Do()
		{
			// Do returns before the work is finished, so callers must wait on isDone.
			RALSADEX.SimulationManager.Instance.StartCoroutine(Unload());
		}

		System.Collections.IEnumerator Unload()
		{
			// The collection runs only after the asset sweep completes, so the released objects
			// are no longer referenced.
			yield return Resources.UnloadUnusedAssets();
			System.GC.Collect();
			isDone = true;
		}
	}
}
