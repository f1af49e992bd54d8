//
//Values that represent the current status of a room participant.
//
public enum GP_RTM_ParticipantStatus
{
    /// <summary>
    /// Codes 0-6 are explicit, so reordering members leaves their values unchanged.
    /// </summary>
    STATUS_NOT_INVITED_YET = 0,
    STATUS_INVITED = 1,
    STATUS_JOINED = 2,
    STATUS_DECLINED = 3,
    STATUS_LEFT = 4,
    STATUS_FINISHED = 5,
    STATUS_UNRESPONSIVE = 6
}
