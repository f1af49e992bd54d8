/// <summary>
/// Three annotation options, numbered 0 to 2 in declared order.
/// </summary>
public enum AN_PlusBtnAnnotation
{
    ANNOTATION_NONE,
    ANNOTATION_BUBBLE,
    ANNOTATION_INLINE
}
