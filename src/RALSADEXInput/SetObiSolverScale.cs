using RALSADEX.Obi;

namespace RALSADEXInput
{
    /// <summary>
    /// Scale physics forces.
    /// Scale affects gravity, force magnitudes, and friction.
    /// </summary>
    public class SetObiSolverScale : ObiCommand
    {
        // The ID of the solver to scale.
        public int solver_id;

        // The scale factor.
        public float scale_factor = 1f;

        /// <summary>
        /// Changes gravity, forces and friction for one solver. Cloth mass computed later also uses
        /// this scale.
        /// </summary>
        public override void Do()
        {
            ObiManager.Instance.SetSolverScale(solver_id, scale_factor);
            isDone = true;
        }
    }
}
