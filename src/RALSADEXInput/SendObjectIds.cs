namespace RALSADEXInput
{
    /// <summary>
    /// Sent every frame, provides the IDs of every rigidbody object (capped at the initial sent list).
    /// </summary>
    public class SendObjectIds : SendFixedLengthObjectDataCommand<SendObjectIds>
    {
        protected override string GetPrefix()
        {
            return "obid";
        }

        protected override int GetOutputLength()
        {
            // 4 bytes for each ID.
            return objectIds.Length * sizeof(int);
        }

        /// <summary>
        /// The IDs are fixed, so they are written once at subscribe time.
        /// </summary>
        protected override void SetOutputOnSubscribe()
        {
            // Copy ids.
            System.Buffer.BlockCopy(objectIds, 0, output, PREFIX_LENGTH, objectIds.Length * sizeof(int));
        }

        protected override void SetOutputOnUpdate()
        {
            // Do nothing.
        }
    }
}
