namespace Galnevia.Tutorial
{
    /// <summary>
    /// The steps of one tutorial board; this base has none, so it is done at its first update.
    /// </summary>
    public class TutorialScript : ITutorialOperation
    {
        public TutorialItem Item { get; set; }
        public bool IsDone { get; protected set; }
        public bool IsCancel { get; protected set; }

        public virtual void Stop()
        {
            IsCancel = true;
        }

        public virtual void UpdateState()
        {
            IsDone = true;
        }
    }
}
