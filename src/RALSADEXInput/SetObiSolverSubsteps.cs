using RALSADEX.Obi;

namespace RALSADEXInput
{
    /// <summary>
    /// Set the number of substeps that are simulated per frame. More substeps will improve the stability of the physics simulation.
    /// </summary>
    public class SetObiSolverSubsteps : ObiCommand
    {
        // The ID of the solver to modify.
        public int solver_id;

        // The number of substeps simulated per frame.
        public int substeps = 1;

        /// <summary>
        /// More substeps per frame give a steadier simulation but cost more time.
        /// </summary>
        public override void Do()
        {
            ObiManager.Instance.SetSubsteps(solver_id, substeps);
            isDone = true;
        }
    }
}
