using Obi;
using RALSADEX;
using RALSADEX.Obi;
using UnityEngine;


namespace RALSADEXInput
{
    /// <summary>
    /// Create an Obi physics solver.
    /// The goal of this command is to create large clusters of particles that we can infer from the image data.
    /// Since the clusters must feed into the same solver, we have to create a separate solver for each type of Obi object.
    /// </summary>
    public class CreateObiSolver : ObiCommand
    {
        // The physics simulator backend used by the solver.
        public ObiBackend backend;

        /// <summary>
        /// Solver IDs are assigned inside the manager; this command does not pick one.
        /// </summary>
        public sealed override void Do()
        {
            ObiManager.Instance.CreateSolver(backend);
            isDone = true;
        }
    }
}
