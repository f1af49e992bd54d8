/// <summary>
/// Six dialog outcomes, numbered 0 to 5 in the order listed.
/// </summary>
public enum AndroidDialogResult
{
    YES,
    NO,
    RATED,
    REMIND,
    DECLINED,
    CLOSED
}
