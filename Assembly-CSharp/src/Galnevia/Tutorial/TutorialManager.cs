using System;
using DivinaMProtocol.Player;
using UnityEngine;

namespace Galnevia.Tutorial
{
    /// <summary>
    /// Runs one tutorial board at a time: the script class named by the board (TutorialScript
    /// when no such class exists), updated every frame until done or stopped, then reported ended.
    /// </summary>
    public class TutorialManager : Singleton<TutorialManager>
    {
        public TutorialScript CurrentScript { get; private set; }

        public bool IsRunning { get { return CurrentScript != null; } }

        public void StartTutorial(string board, TutorialItem item)
        {
            Type type = string.IsNullOrEmpty(board) ? null : Type.GetType(typeof(TutorialScript).Namespace + "." + board);
            CurrentScript = type != null && typeof(TutorialScript).IsAssignableFrom(type) ? (TutorialScript)Activator.CreateInstance(type) : new TutorialScript();
            CurrentScript.Item = item;
            // The new player's board (condition Flag, value 0, as the login picks it) first makes the
            // character, named after the login account.
            if (item.Data.n_CONDITION_TYPE == (int)TutorialType.Flag && item.Data.n_VALUE_1 == 0)
                ModuleBase<PlayerDataModule>.Instance.SendCommand(new CreatePlayerReq { Name = PlayerPrefs.GetString("USER_NAME", SystemInfo.deviceUniqueIdentifier), UnityID = SystemInfo.deviceUniqueIdentifier });
            ModuleBase<TutorialModule>.Instance.StartTutorial(item.ID);
        }

        private void Update()
        {
            if (CurrentScript == null)
                return;
            CurrentScript.UpdateState();
            if (CurrentScript.IsDone || CurrentScript.IsCancel)
            {
                CurrentScript = null;
                ModuleBase<TutorialModule>.Instance.EndTutorial();
            }
        }
    }
}
