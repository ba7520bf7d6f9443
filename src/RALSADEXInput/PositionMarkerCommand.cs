using UnityEngine;
using RALSADEX.NonPhysics;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Command that operates on position markers.
    /// </summary>
    public abstract class PositionMarkerCommand : NonPhysicsObjectCommand<RALSADEX.NonPhysics.PositionMarker, Transform>
    {
    }
}
