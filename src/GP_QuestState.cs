//Quest State identifiers.
public enum GP_QuestState
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 names no state.
    /// </summary>
    STATE_UPCOMING = 1,
    STATE_OPEN,
    STATE_ACCEPTED,
    STATE_COMPLETED,
    STATE_EXPIRED,
    STATE_FAILED
}
