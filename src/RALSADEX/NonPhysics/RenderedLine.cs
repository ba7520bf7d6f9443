/*
 * Registers LineRenderer objects through the shared non-physics registry.
 */
using UnityEngine;

namespace RALSADEX.NonPhysics
{
    public class RenderedLine : NonPhysicsObject<RenderedLine, LineRenderer>
    {
	}
}
