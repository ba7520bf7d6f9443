using RALSADEX;
using System.Linq;

namespace RALSADEXInput
{
    /// <summary>
    /// Send per-frame collision data.
    /// </summary>
    public class SendCollisions : SingletonSubscriberCommand<SendCollisions>
    {
        /// <summary>
        /// If true, this command returns collision enter events.
        /// </summary>
        public bool enter = true;

        /// <summary>
        /// If true, this command returns collision stay events.
        /// </summary>
        public bool stay;

        /// <summary>
        /// If true, this command returns collision exit events.
        /// </summary>
        public bool exit;

        /// <summary>
        /// The types of collisions to listen for.
        /// </summary>
        public CollisionType[] collision_types = new CollisionType[1] { CollisionType.obj };

        /// <summary>
        /// Only objects cached when this runs are subscribed; objects added later are not covered
        /// by this call.
        /// </summary>
        protected override void Subscribe()
        {
            foreach (var o in SimulationManager.Instance.sceneRoot.GetCachedObjects())
            {
                // The collision type values are added together into one flag value, so listing the
                // same type twice counts it twice.
                o.ListenForCollisions(enter, stay, exit, collision_types.Sum(ct => (int)ct));
            }
        }

        /// <summary>
        /// Once set, listeners stay in place, because unsubscribing does nothing.
        /// </summary>
        protected override void Unsubscribe()
        {
            // Do nothing
        }
    }
}
