/// <summary>
/// Two collection kinds: GLOBAL is 0 and FRIENDS is 1.
/// </summary>
public enum GPCollectionType
{
    GLOBAL,
    FRIENDS
}

public enum GPBoardTimeSpan
{
    /// <summary>
    /// Explicit values are listed in descending order, so TODAY is 0.
    /// </summary>
    ALL_TIME = 2,
    WEEK = 1,
    TODAY = 0
}

public enum GPAchievementState
{
    STATE_UNLOCKED,
    STATE_REVEALED,
    STATE_HIDDEN
}

public enum GPAchievementType
{
    TYPE_STANDARD,
    TYPE_INCREMENTAL
}
