// Stand-in for the game server's profile and tutorial area: the player's name and note, and the
// tutorial started and ended.
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Player;
using DivinaMProtocol.Tutorial;

namespace GameServer
{
    public partial class Player
    {
        /// <summary>Id of the tutorial running (0 = none).</summary>
        public int TutorialExecuting;
    }

    class ProfileArea : IArea
    {
        public void Register(Dispatcher d)
        {
            d.On<ChangeNameReq>((c, req) =>
            {
                if (req.Name == c.Player.Info.Name)
                {
                    return Server.Reply(req, Response_Result.err_TheSameName);
                }
                var res = (GameServerRes)Server.Reply(req, Response_Result.success_ChangeName);
                c.SetInfo(res, NotifyPlayInfo.NotifyType.Name, req.Name);
                return res;
            });
            d.On<PlayerNoteReq>((c, req) =>
            {
                c.Player.Info.Note = req.Note;
                return Server.Reply(req, Response_Result.success_ChangeNote);
            });
            d.On<StartTutorialReq>((c, req) =>
            {
                if (c.Player.TutorialExecuting != 0)
                {
                    return Server.Reply(req, Response_Result.err_Tutorial_Executing);
                }
                if (req.id <= 0 || c.Player.TutorialsDone.Contains(req.id))
                {
                    return Server.Reply(req, Response_Result.err_Tutorial_Invalid);
                }
                c.Player.TutorialExecuting = req.id;
                return new StartTutorialRes { iResultValue = Response_Result.success_Tutorial, executingID = req.id };
            });
            d.On<EndTutorialReq>((c, req) =>
            {
                int id = c.Player.TutorialExecuting;
                if (id == 0)
                {
                    return Server.Reply(req, Response_Result.err_Tutorial_NotFound);
                }
                c.Player.TutorialExecuting = 0;
                c.Player.TutorialsDone.Add(id);
                return new EndTutorialRes { iResultValue = Response_Result.success_Tutorial, id = id };
            });
        }
    }
}
