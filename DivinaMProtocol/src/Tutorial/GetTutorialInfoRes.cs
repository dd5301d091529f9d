/*
 * Returns a TutorialInfo; info has no JsonName, so it keeps its member name.
 */
namespace DivinaMProtocol.Tutorial
{
    public class GetTutorialInfoRes : GameServerRes
    {
        public TutorialInfo info;
    }
}
