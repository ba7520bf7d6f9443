namespace RALSADEXInput
{
    /// <summary>
    /// Base for all commands for Replicant objects.
    /// </summary>
    public abstract class ReplicantCommand : ObjectTypeCommand<RALSADEX.CachedReplicant>
    {
        /// <summary>
        /// The cached Replicant.
        /// </summary>
        protected RALSADEX.CachedReplicant co;

        /// <summary>
        /// Do the command, specifically for Replicant commands.
        /// </summary>
        protected abstract void DoReplicant();

        /// <summary>
        /// Performs the action. Should be run at the start of the first possible simulation frame.
        /// Otherwise, LogError.
        /// </summary>
        public sealed override void Do()
        {
            // The base command resolves the target object and calls DoType with it.
            base.Do();
        }
        
        /// <summary>
        /// Stores the cached object and then calls <see cref="DoReplicant"/>.
        /// </summary>
        /// <param name="co">The cached object.</param>
        protected sealed override void DoType(RALSADEX.CachedReplicant co)
        {
            // The replicant is stored before DoReplicant runs, because subclasses read co.
            this.co = co;
            DoReplicant();
        }
    }
}
