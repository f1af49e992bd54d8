/// <summary>
/// Four size options, numbered 0 through 3 in declaration order.
/// </summary>
public enum AN_PlusBtnSize
{
    SIZE_SMALL,
    SIZE_MEDIUM,
    SIZE_TALL,
    SIZE_STANDARD
}
