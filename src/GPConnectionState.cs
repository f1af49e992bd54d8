//
//Connection state enum.
//
public enum GPConnectionState
{
    /// <summary>
    /// STATE_UNCONFIGURED is 0, the value of an unset field.
    /// </summary>
    STATE_UNCONFIGURED,
    STATE_DISCONNECTED,
    STATE_CONNECTING,
    STATE_CONNECTED
}
