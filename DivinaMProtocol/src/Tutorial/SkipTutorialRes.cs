/*
 * Reply to SkipTutorialReq; it declares no fields of its own.
 */
namespace DivinaMProtocol.Tutorial
{
    public class SkipTutorialRes : GameServerRes
    {
    }
}
