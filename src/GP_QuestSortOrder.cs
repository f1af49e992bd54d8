//
//Indicates sort order for quest sort orders.
//
public enum GP_QuestSortOrder
{
    /// <summary>
    /// RECENTLY_UPDATED_FIRST is 0, the value of an unset field.
    /// </summary>
    SORT_ORDER_RECENTLY_UPDATED_FIRST,
    SORT_ORDER_ENDING_SOON_FIRST
}
