using RALSADEX;
using RALSADEX.VR;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Binds to the active VR rig only when it is of type T. U is the command's own type, so that
    /// each command has its own subscription.
    /// </summary>
    public abstract class SendVrCommand<T, U> : SendSingleDataCommand<U> where T: VRRig where U: SendVrCommand<T, U>
    {
        protected T rig;

        protected override void Subscribe()
        {
            // Without a rig this returns before base.Subscribe, so no data is sent.
            if (Singleton<VRManager>.Instance.activeVRRig == null)
            {
                SendLogMessages.LogWarning("VR Rig is null", GetType());
                return;
            }
            
            if (!(Singleton<VRManager>.Instance.activeVRRig is T))
            {
                SendLogMessages.LogError("Invalid VR rig type: " + Singleton<VRManager>.Instance.activeVRRig.GetType() + ". Expected: " + typeof(T), GetType());
                return;
            }

            // Set before base.Subscribe so rig is never null when GetData runs.
            rig = (T)Singleton<VRManager>.Instance.activeVRRig;
            base.Subscribe();
        }
    }
}
