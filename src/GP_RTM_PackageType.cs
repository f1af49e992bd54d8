/// <summary>
/// Package kinds, RELIABLE 0 and UNRELIABLE 1, in declared order.
/// </summary>
public enum GP_RTM_PackageType
{
    RELIABLE,
    UNRELIABLE
}
