using System;
using System.Reflection;
using DivinaMProtocol;
using UnityEngine;
using Xunit;

[Collection("client")]
public class BattleTests
{
    readonly ClientFixture client;

    public BattleTests(ClientFixture client) { this.client = client; }

    static bool IsShown(UIName name)
    {
        UIView view = Singleton<UIManager>.Instance.FindUI(name, false);
        return view != null && view.gameObject.activeInHierarchy;
    }

    static void Show() { typeof(Program).GetMethod("Show", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null); }

    [Fact]
    public void Explore()
    {
        var info = new BattlePrepareInfo { party = ModuleBase<PartyModule>.Instance.SelectedParty.Clone(PartyType.Common), stage = ModuleBase<WorldModule>.Instance.FindStageByID(501), type = BattleType.BRANCH };
        Singleton<UIManager>.Instance.OpenNextPage(UIName.ComradeList, info);
        ClientFixture.Wait(3);
        Program.Click("comradeSelector/Item0");
        ClientFixture.Wait(5);
        Show();
        ClientFixture.Until(() => IsShown(UIName.Battle_Result), 60);
        Console.WriteLine("DROPS items=" + string.Join(",", SaveDataMgr.Instance.GetDropItemIDList()) + " cards=" + string.Join(",", SaveDataMgr.Instance.GetDropCardIDList()));
        for (int i = 0; i < 12; i++) { ClientFixture.Wait(2); Show(); Program.Click("boxcolliderObject"); if (IsShown(UIName.Social_ComradeBrief)) break; }
        Program.Click("btnConfirm");
        ClientFixture.Wait(3);
        Show();
    }
}
