namespace Galnevia.Tutorial
{
    /// <summary>
    /// The party tutorial board; it runs on the world map, so the login opens the map while it
    /// runs, and it lasts until it is stopped.
    /// </summary>
    public class PartyTutorialScript : TutorialScript
    {
        public override void UpdateState()
        {
        }
    }
}
