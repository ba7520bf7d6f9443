namespace RALSADEXInput
{
    /// <summary>
    /// A command from the controller. The frame loop calls Do, then waits until isDone before it
    /// runs the next command of the list.
    /// </summary>
    public abstract class Command
    {
        protected bool isDone;

        public abstract void Do();

        public bool IsDone()
        {
            return isDone;
        }
    }
}
