/// <summary>
/// Kinds of NotifyMark; Normal shows the mark without a count.
/// </summary>
public enum NotifyMarkType
{
	Normal = 0,
}
