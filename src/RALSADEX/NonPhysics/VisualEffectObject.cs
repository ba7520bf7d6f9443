/*
 * Registers visual effect Transforms through the shared non-physics registry.
 */
using UnityEngine;

namespace RALSADEX.NonPhysics
{
	public class VisualEffectObject : NonPhysicsObject<VisualEffectObject, Transform>
	{
	}
}
