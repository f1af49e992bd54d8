/// <summary>
/// Five post outcomes; RESULT_OK is 0, so it is the default.
/// </summary>
public enum InstagramPostResult
{
    RESULT_OK,
    NO_APPLICATION_INSTALLED,
    USER_CANCELLED,
    SYSTEM_VERSION_ERROR,
    INTERNAL_EXCEPTION
}
