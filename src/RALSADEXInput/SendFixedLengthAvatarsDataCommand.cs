using System.Collections.Generic;
using System.Linq;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Base class for fixed-length outputs.
    /// </summary>
    /// <typeparam name="T">The command type.</typeparam>
    public abstract class SendFixedLengthAvatarsDataCommand<T> : SendFixedLengthDataCommand<T> where T : SendFixedLengthAvatarsDataCommand<T>
    {
        /// <summary>
        /// Avatar IDs. Output data will be limited to these objects. If this array is empty, all avatar data will be output.
        /// </summary>
        public string[] ids = new string[0];
        /// <summary>
        /// A sorted array of avatars. This is determined by the order of IDs or objects in the scene,
        /// and is calculcated once when the command is enabled.
        /// </summary>
        protected AvatarBase[] avatars;

        /// <summary>
        /// Cache the avatars array.
        /// </summary>
        protected override void OnSubscribeBeforeSetOutput()
        {
            // Avatars are taken from the scene once and kept, so avatars added later are not
            // included.
            IEnumerable<AvatarBase> enumerable = SimulationManager.Instance.sceneRoot.avatars.Select(a => a.Value);
            if (ids.Length != 0)
                enumerable = enumerable.Where(a => ids.Contains(a.id));
            // Sorting by ID makes the output order independent of the scene's dictionary order.
            avatars = enumerable.OrderBy(a => a.id).ToArray();
        }
    }
}
