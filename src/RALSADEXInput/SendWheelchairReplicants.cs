/*
 * Sends wheelchair replicant data, declaring 12 body parts besides each replicant's root.
 */
using RALSADEX;

namespace RALSADEXInput
{
    public class SendWheelchairReplicants: SendReplicantsCommand<CachedWheelchairReplicant>
    {
        protected override int GetNumBodyParts()
        {
            return 12;
        }
    }
}
