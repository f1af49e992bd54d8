/// <summary>
/// Log levels numbered in rising order from VERBOSE 0 to ERROR 3.
/// </summary>
public enum GPLogLevel
{
    VERBOSE,
    INFO,
    WARNING,
    ERROR
}
