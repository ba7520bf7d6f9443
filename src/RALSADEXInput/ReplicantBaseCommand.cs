namespace RALSADEXInput
{
    /// <summary>
    /// Base for all commands for Replicant objects.
    /// </summary>
    public abstract class ReplicantBaseCommand : ObjectTypeCommand<RALSADEX.CachedReplicantBase>
    {
        /// <summary>
        /// The cached Replicant.
        /// </summary>
        protected RALSADEX.CachedReplicantBase co;

        /// <summary>
        /// Do the command, specifically for Replicant commands.
        /// </summary>
        protected abstract void DoReplicantBase();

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
        /// Stores the cached object and then calls <see cref="DoReplicantBase"/>.
        /// </summary>
        /// <param name="co">The cached object.</param>
        protected sealed override void DoType(RALSADEX.CachedReplicantBase co)
        {
            // The replicant is stored before DoReplicantBase runs, because every subclass reads
            // co.
            this.co = co;
            DoReplicantBase();
        }
    }
}
