/// <summary>Marks whether a run of the battle clock is going.</summary>
public class NcTimerTool
{
    private bool m_bEnable = false;

    public void Start()
    {
        m_bEnable = true;
    }

    public void Stop()
    {
        m_bEnable = false;
    }

    public bool IsEnable()
    {
        return m_bEnable;
    }
}
