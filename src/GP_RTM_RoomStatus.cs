//
//Values that represent the current status of the room.
//
public enum GP_RTM_RoomStatus
{
    /// <summary>
    /// -1 keeps the variant marker apart from the statuses 0-3.
    /// </summary>
    ROOM_VARIANT_DEFAULT = -1,
    ROOM_STATUS_INVITING = 0,
    ROOM_STATUS_AUTO_MATCHING = 1,
    ROOM_STATUS_CONNECTING = 2,
    ROOM_STATUS_ACTIVE = 3
}
