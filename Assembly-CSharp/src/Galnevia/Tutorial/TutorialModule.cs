/*
 * Tracks which tutorials the player has finished and which one is running, with 0 meaning none.
 * Extend-info and tutorial-info replies replace both together. A start reply sets the running ID,
 * and an end reply flags the ended tutorial finished and clears the running ID. StartTutorial and
 * EndTutorial only send requests; the state changes when the registered reply handlers run.
 */
using DivinaMProtocol.Player;
using DivinaMProtocol.Tutorial;

namespace Galnevia.Tutorial
{
    /// <summary>
    /// The player's tutorial progress: the finished tutorials (one flag each) and the one running,
    /// from the extend-info and tutorial replies.
    /// </summary>
    public class TutorialModule : ModuleBase<TutorialModule>
    {
        private FlagArray flags = new FlagArray(0);
        private int executingID;

        public bool IsRunning { get { return executingID != 0; } }

        public override void Initialize()
        {
            RegisterCommandHandler<PlayerExtendInfoSeriesReq>(data => UpdateInfo(((PlayerExtendInfoSeriesRes)data).m_Tutorialinfo));
            RegisterCommandHandler<GetTutorialInfoReq>(data => UpdateInfo(((GetTutorialInfoRes)data).info));
            RegisterCommandHandler<StartTutorialReq>(data => executingID = ((StartTutorialRes)data).executingID);
            RegisterCommandHandler<EndTutorialReq>(data =>
            {
                flags.UpdateFlag(((EndTutorialRes)data).id, true);
                executingID = 0;
            });
        }

        private void UpdateInfo(TutorialInfo info)
        {
            if (info == null)
                return;
            // Missing flags in the reply count as no tutorial finished, and the old flags are
            // dropped either way.
            flags = new FlagArray(info.flags ?? new int[0]);
            executingID = info.executingID;
        }

        public bool CheckTutorialIsComplete(int id)
        {
            return flags.CheckFlag(id);
        }

        public void StartTutorial(int id)
        {
            SendCommand(new StartTutorialReq { id = id });
        }

        public void EndTutorial()
        {
            SendCommand(new EndTutorialReq());
        }
    }
}
