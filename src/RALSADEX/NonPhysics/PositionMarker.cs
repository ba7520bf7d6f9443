/*
 * Registers marker Transforms through the shared non-physics registry.
 */
using UnityEngine;

namespace RALSADEX.NonPhysics
{
	public class PositionMarker : NonPhysicsObject<PositionMarker, Transform>
	{
	}
}
