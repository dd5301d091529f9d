/// <summary>
/// A badge showing the notify count of a module.
/// </summary>
public class ModuleNotifyMark : NotifyMark
{
	public INotifyCounter Counter { get; set; }

	public void UpdateCount()
	{
		int count = Counter != null ? Counter.NotifyCount : 0;
		if (count > 0)
			Show(count);
		else
			Stop();
	}
}
