/* 	
System.Int32 purchaseState
Value	Description
0	Purchase state accepted.
1	User cancelled the transaction. This value indicates that the user cancelled the purchase before it completed.
2	Transaction was refunded.
*/

public enum GooglePurchaseState
{
    /// <summary>
    /// Order matches the purchaseState codes above: 0 accepted, 1 cancelled, 2 refunded.
    /// </summary>
    PURCHASED,
    CANCELED,
    REFUNDED
}
