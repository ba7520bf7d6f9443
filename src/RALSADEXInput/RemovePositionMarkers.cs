/*
 * Clears all registered position markers in one call; AddPositionMarker derives each new marker's
 * name and key from the registry count.
 */
using UnityEngine;
using RALSADEX.NonPhysics;

namespace RALSADEXInput
{
    /// <summary>
    /// Remove all position markers.
    /// </summary>
    public class RemovePositionMarkers : PositionMarkerCommand
    {
        public override void Do()
        {
            NonPhysicsObject<RALSADEX.NonPhysics.PositionMarker, Transform>.RemoveAll();
            isDone = true;
        }
    }
}
