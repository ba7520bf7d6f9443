using NVIDIA.Flex;
using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Create a Flex container that assign_flex_container can give to actors; an existing container
    /// with this ID is replaced.
    /// </summary>
    public class CreateFlexContainer : Command
    {
        public int container_id;

        public override void Do()
        {
            FlexManager.Instance.containers[container_id] = ScriptableObject.CreateInstance<FlexContainer>();
            isDone = true;
        }
    }
}
