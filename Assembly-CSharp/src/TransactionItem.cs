/// <summary>
/// The data type of TransactionSelector's list; nothing reads its members.
/// </summary>
public class TransactionItem
{
}
