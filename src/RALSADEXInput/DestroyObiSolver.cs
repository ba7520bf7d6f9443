/*
 * Destroys the solver with the given ID through ObiManager and marks the command done in the same
 * call.
 */
using RALSADEX.Obi;

namespace RALSADEXInput
{
    /// <summary>
    /// Destroy an Obi solver.
    /// </summary>
    public class DestroyObiSolver : ObiCommand
    {
        public int solver_id;

        public override void Do()
        {
            ObiManager.Instance.DestroySolver(solver_id);
            isDone = true;
        }
    }
}
