namespace Galnevia.Tutorial
{
    /// <summary>
    /// The party tutorial board, a new player's first; it runs on the world map, so its first step
    /// loads the player's data and opens the map (the login opens the map while it runs), and it
    /// lasts until it is stopped.
    /// </summary>
    public class PartyTutorialScript : TutorialScript
    {
        private LoadFirstDataStep load;

        public override void UpdateState()
        {
            if (load == null)
            {
                load = new LoadFirstDataStep(delegate { }, () => DNMTools.LoadLevel("4Main", UIName.Map, null));
                load.Start();
            }
        }
    }
}
