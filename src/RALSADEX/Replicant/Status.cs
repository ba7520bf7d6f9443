namespace RALSADEX.Replicant
{
    /// <summary>
    /// Action statuses sent with the replicant data; the values match the STATUS_ constants of
    /// SendReplicantsCommand.
    /// </summary>
    public static class Status
    {
        public const byte success = 2;
        public const byte failure_to_stop_within_arrived_at_distance = 6;
    }
}
