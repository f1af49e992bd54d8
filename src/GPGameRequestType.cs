//
//Possible values for type of game request.
//
public enum GPGameRequestType
{
    /// <summary>
    /// Starts at 1, and 0 names no request type.
    /// </summary>
    TYPE_GIFT = 1,
    TYPE_WISH = 2
}
