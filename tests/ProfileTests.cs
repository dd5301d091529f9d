/*
 * Drives the running client through the system menu and the login screen, and checks each action
 * against both the client's own state and the stub server's state held by the shared
 * ClientFixture. The helpers build on each other: Option opens the menu through Menu, finds the
 * entry whose label equals a UI text and clicks it; Page polls until the wanted view is open;
 * Message waits for the message box to show a text and then dismisses it. Tests that change global
 * state, such as semi-debug mode, the region, the server's version flags or a running tutorial,
 * undo the change in finally blocks so later tests using the same fixture do not see it.
 */
using System;
using System.IO;
using System.Linq;
using DivinaMProtocol;
using Galnevia.Tutorial;
using UnityEngine;
using Xunit;

/// <summary>Profile, settings and account: the system menu from the home bar and what it opens, the login's region, terms and new player.</summary>
public class ProfileTests : IClassFixture<ClientFixture>
{
    /// <summary>
    /// The instance xUnit shares across this class's tests; its Server supplies the stub server's
    /// base URL and its player state.
    /// </summary>
    readonly ClientFixture client;

    public ProfileTests(ClientFixture client) { this.client = client; }

    static UIManager UI { get { return Singleton<UIManager>.Instance; } }

    /// <summary>Opens the system menu as the home bar's settings button does; its entries.</summary>
    static ButtonListItem[] Menu()
    {
        // The page is opened directly, without a click, and the entries are read only after Page
        // confirms the view is open, so GetComponentsInChildren sees the list once it is built.
        UI.OpenNewPage(UIName.SystemOption);
        return Page<SystemOptionController>(UIName.SystemOption).GetComponentsInChildren<ButtonListItem>();
    }

    /// <summary>Clicks the system menu's entry showing the text.</summary>
    static void Option(int text)
    {
        // Entries are matched by their shown text, not by position, so entries that appear or
        // vanish with server flags do not shift the lookup; a missing entry fails the assertion
        // below instead of throwing on null.
        ButtonListItem item = Menu().FirstOrDefault(i => i.buttonLabel.text == ConstDataUtil.GetUIText(text));
        Assert.NotNull(item);
        // The click path is the list container plus the item's GameObject name, so it needs item
        // names to be unique under listView.
        Program.Click("listView/" + item.name);
    }

    static T Page<T>(UIName name) where T : UIView
    {
        // The pattern match checks both the type and the open flag, so a view of another type
        // under the same name keeps the wait going until its limit of 10.
        ClientFixture.Until(() => UI.FindUI(name, false) is T view && view.IsOpened, 10);
        return (T)UI.FindUI(name);
    }

    /// <summary>Waits for the message box to show the text, then closes it.</summary>
    static void Message(string text)
    {
        // The box is fetched once and then polled, so the same MessageBoxController instance has
        // to be the one that shows the text.
        var box = (MessageBoxController)UI.FindUI(UIName.CheckBox);
        // Both conditions must hold, so a box that is already open with an older text does not end
        // the wait.
        ClientFixture.Until(() => box.IsOpened && box.MessageField.text == text, 10);
        Program.Click("Button - 0");
        // Waiting for the box to close makes the caller's next step start only after the
        // dismissal.
        ClientFixture.Until(() => !box.IsOpened, 10);
    }

    static string Console(Action action)
    {
        // The method's name hides System.Console, which is why the calls here are fully qualified.
        TextWriter old = System.Console.Out;
        var output = new StringWriter();
        System.Console.SetOut(output);
        // The finally block restores the previous writer even when the action throws, so the
        // runner and later tests get their output back; the tests use the captured text to read
        // the OpenURL lines logged by menu entries.
        try { action(); } finally { System.Console.SetOut(old); }
        return output.ToString();
    }

    [Fact]
    public void ARegionPickedOnTheSemiDebugLoginScreenBecomesTheLoginServer()
    {
        var service = Singleton<LoginServerService>.Instance;
        // The current region is saved so the finally block can restore it through SetRegion; the
        // last assertion then checks that this restore also resets the server URL.
        RegionSetting current = service.CurrentRegion;
        // Turned on before the Login prefab is created, and turned off again in the finally block.
        Config.IsSemiDebugMode = true;
        var login = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Login"))).GetComponent<LoginController>();
        try
        {
            Program.Click("btnSelectRegion");
            // A fixed short wait lets the region list build before its items are read.
            ClientFixture.Wait(0.2f);
            Assert.Equal(new[] { "Local", "Localhost" }, login.GetComponentsInChildren<RegionItemRenderer>().Select(r => r.labelRegionName.text));
            // Item1 is the second entry, which the order asserted above shows to be Localhost.
            Program.Click("regionList/Item1");
            string host = "localhost:" + new Uri(client.Server.BaseUrl).Port;
            Assert.Equal(host, PlayerPrefs.GetString("IP", null));
            Assert.Equal("https://" + host + "/", service.ServerUrl);
            Assert.Equal("Localhost", login.labelSelectedRegion.text);
            Assert.Equal(ConstDataUtil.GetUIText(302), login.labelSelectedRegionStatus.text);
        }
        finally
        {
            Config.IsSemiDebugMode = false;
            login.SetRegion(current);
            UnityEngine.Object.DestroyImmediate(login.gameObject);
        }
        // Checked after the finally block, so it verifies the restore and not the pick.
        Assert.Equal(client.Server.BaseUrl, service.ServerUrl);
    }

    [Fact]
    public void TheLoginRemembersTheTermsSoTheNextStartSkipsThem()
    {
        // This only reads the stored flag, so it holds only if the fixture's startup login has
        // already passed the terms screen; with the default of 0, a missing key fails the test.
        Assert.Equal(1, PlayerPrefs.GetInt(LoginController.TERMS_OF_USE_CHECKED_NAME, 0));
    }

    [Fact]
    public void TheInheritanceEntryOpensItsPage()
    {
        Option(887);
        ClientFixture.Until(() => UI.CurrentPage == UIName.SetInheritance, 10);
        // Going back keeps the inheritance page from staying current for the tests that follow.
        UI.OpenPrevPage();
    }

    [Fact]
    public void AFreshSeedWithoutAPlayerGoesThroughCreationIntoTheFirstTutorialOnTheMap()
    {
        try
        {
            // Restarts the client and the stub server from a seed file that has no player.
            client.Restart(Path.Combine(GameServer.Server.RepoRoot, "stubs", "GameServer", "seed-new-player.json"), false);
            ClientFixture.Until(() => Application.loadedLevelName == "2Login" && Program.Find("Login") != null, 30);
            // Each pass clicks Login and then waits up to 3 for the Main scene, so a click that
            // does not lead to the scene change is retried until the outer limit of 60.
            ClientFixture.Until(() => { Program.Click("Login"); return ClientFixture.Wait(3, () => Application.loadedLevelName == "4Main"); }, 60);
            ClientFixture.Until(() => UI.CurrentPage == UIName.Map, 30);
            // Single asserts that the server created exactly one player; its name equals the
            // device's unique identifier, which the client also shows as the player name.
            GameServer.Player player = client.Server.State.Players.Single();
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, player.Info.Name);
            Assert.Equal(player.Info.Name, ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Name);
            Assert.Equal(1, player.TutorialExecuting);
            Assert.True(ModuleBase<TutorialModule>.Instance.IsRunning);
            Assert.IsType<PartyTutorialScript>(TutorialManager.Instance.CurrentScript);
            // Stopping the script is followed by a wait until the server lists tutorial 1 in
            // TutorialsDone.
            TutorialManager.Instance.CurrentScript.Stop();
            ClientFixture.Until(() => player.TutorialsDone.Contains(1), 10);
        }
        finally
        {
            // The null-conditional stop covers a failure that happened before the script was
            // stopped above; the argument-free Restart then brings the fixture back for the tests
            // that follow.
            TutorialManager.Instance.CurrentScript?.Stop();
            ClientFixture.Until(() => !ModuleBase<TutorialModule>.Instance.IsRunning, 10);
            client.Restart();
        }
    }

    [Fact]
    public void TheNameChangesOnlyWithACleanNonEmptyName()
    {
        Option(928);
        var page = Page<ChangePlayerNameUIController>(UIName.ChangePlayerName);
        // With the input still empty, confirm starts disabled.
        Assert.False(page.btnConfirm.isEnabled);
        page.inputName.value = "bullshit";
        Program.Click("btnConfirm");
        // The refused value ends with UI text 570 in the box, and the page stays open so the same
        // input can be tried again.
        Message(ConstDataUtil.GetUIText(570));
        // TickCount modulo 100000 gives a name such as Name12345 that differs from run to run, so
        // the change shows even if an earlier run left a name; a negative TickCount keeps its sign
        // in the remainder.
        string name = "Name" + Environment.TickCount % 100000;
        page.inputName.value = name;
        Assert.True(page.btnConfirm.isEnabled);
        Program.Click("btnConfirm");
        Message(ConstDataUtil.GetMessage(2300));
        // Players[0] is taken to be the fixture's player, and both the server and the client must
        // now hold the new name.
        Assert.Equal(name, client.Server.State.Players[0].Info.Name);
        Assert.Equal(name, ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Name);
    }

    [Fact]
    public void TheNoteChangesAndIsShownTheNextTime()
    {
        Option(1329);
        var page = Page<ChangePlayerNoteController>(UIName.ChangePlayerNote);
        // Clearing the input first shows that an empty note disables confirm.
        page.inputNote.value = "";
        Assert.False(page.btnConfirm.isEnabled);
        string note = "Note " + Environment.TickCount % 100000;
        page.inputNote.value = note;
        Program.Click("btnConfirm");
        Message(ConstDataUtil.GetMessage(2301));
        Assert.Equal(note, client.Server.State.Players[0].Info.Note);
        // Reopening the entry shows that the saved note is filled back into the input.
        Option(1329);
        Assert.Equal(note, Page<ChangePlayerNoteController>(UIName.ChangePlayerNote).inputNote.value);
    }

    [Fact]
    public void TheSlidersSetTheVolumesAndNotificationsWhichStay()
    {
        AudioChannelBase bgm = Singleton<AudioManager>.Instance.FindChannel((int)AudioManager.PlayChannel.bgm);
        // The BGM channel's volume is saved so the last steps can put it back.
        float volume = bgm.Volume;
        Option(365);
        var page = Page<SystemSettingController>(UIName.Setting);
        // Setting the slider values takes effect without a click: the next lines check the channel
        // volume and the notification flag right away.
        page.sliderBGM.value = 0.25f;
        page.sliderActionPoint.value = 0f;
        Assert.Equal(0.25f, bgm.Volume);
        Assert.False(Config.EnableActionPointNotification);
        // The page is reopened to show that both slider positions stay as set.
        Option(365);
        page = Page<SystemSettingController>(UIName.Setting);
        Assert.Equal(0.25f, page.sliderBGM.value);
        Assert.Equal(0f, page.sliderActionPoint.value);
        page.sliderBGM.value = volume;
        // 1 on the action-point slider turns the notification back on, undoing the 0 set above.
        page.sliderActionPoint.value = 1f;
        Assert.True(Config.EnableActionPointNotification);
    }

    [Fact]
    public void DownloadAllFetchesEveryFileNeedingAnUpdate()
    {
        var assets = Singleton<AssetManager>.Instance;
        // Precondition: at least this file needs an update, so the download has work to do.
        Assert.True(assets.CheckNeedUpdate("FX/U_MAIN_048_FX_01.unity3d"));
        Option(813);
        var popup = Page<DownloadUIController>(UIName.DOWNLOAD_ALL);
        Program.Click("funcBtn");
        Message(ConstDataUtil.GetUIText(815));
        Assert.Equal("100%", popup.percetangeField.text);
        Assert.False(popup.IsOpened);
        // No key in the current asset map still reports that it needs an update after the run.
        Assert.DoesNotContain(assets.CurAssetsInfoFileMap.Keys, assets.CheckNeedUpdate);
    }

    /// <summary>The second run has nothing left to fetch and still ends with its message.</summary>
    [Fact]
    public void DownloadAllWithNothingLeftStillShowsItsMessage()
    {
        // Earlier tests may have left files to fetch or none, so the first run can go either way;
        // the second run is the one with nothing left.
        for (int run = 0; run < 2; run++)
        {
            Option(813);
            Page<DownloadUIController>(UIName.DOWNLOAD_ALL);
            Program.Click("funcBtn");
            Message(ConstDataUtil.GetUIText(815));
        }
    }

    /// <summary>Cancel while the files are still being listed: no download runs, and the popup stays, ready to start.</summary>
    [Fact]
    public void CancellingWhileTheFilesAreListedStartsNoDownload()
    {
        Option(813);
        var popup = Page<DownloadUIController>(UIName.DOWNLOAD_ALL);
        Program.Click("funcBtn");
        // The button label changing to UI text 819 marks the listing phase, and the next press on
        // the same button is the cancel.
        ClientFixture.Until(() => popup.funcBtnLabel.text == ConstDataUtil.GetUIText(819), 10);
        Program.Click("funcBtn");
        // A fixed wait gives a download that had started time to change the label or close the
        // popup before they are checked.
        ClientFixture.Wait(2);
        Assert.True(popup.IsOpened);
        Assert.Equal(ConstDataUtil.GetUIText(823), popup.funcBtnLabel.text);
        Program.Click("closeBtn");
        ClientFixture.Until(() => !popup.IsOpened, 10);
    }

    [Fact]
    public void TheSerialNumberEntryShowsOnlyWithTheServerFlag()
    {
        var service = Singleton<GameServerService>.Instance;
        // The flag's key is the enum value's number written as a string, the form the
        // VersionControl dictionary is keyed by here.
        string key = ((short)VersionType.DivinaMobileCS_DevelopConfig_contractUs).ToString();
        // Without the flag, no menu entry shows UI text 367.
        Assert.DoesNotContain(Menu(), i => i.buttonLabel.text == ConstDataUtil.GetUIText(367));
        service.VersionControl[key] = 1;
        try
        {
            Option(367);
            ClientFixture.Until(() => UI.CurrentPage == UIName.Exchange_SerialNumber, 10);
        }
        finally
        {
            // Removing the key afterwards takes the entry out of the menu again for later tests.
            service.VersionControl.Remove(key);
        }
    }

    [Fact]
    public void TheSeedsFlagShowsTheCommunityEntryWhichOpensItsAddress()
    {
        // Option asserts that the entry exists, so the test fails if the seed lacks the flag; the
        // captured output must contain the logged OpenURL line.
        Assert.Contains("OpenURL: https://web.lobi.co/", Console(() => Option(1362)));
    }

    [Fact]
    public void ContactOpensTheAddressWithTheInviteCode()
    {
        string output = Console(() => Option(983));
        // The server's BaseUrl ends with a slash, as the region test's comparison with the https
        // URL shows, so the expected address is the base URL, then contact_us.html, then the
        // player's invite code as UDID.
        Assert.Contains("OpenURL: " + client.Server.BaseUrl + "contact_us.html?UDID=" + ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.InviteCode, output);
    }
}
