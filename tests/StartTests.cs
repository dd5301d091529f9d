/*
 * Checks that the fixture's startup logs in as a guest: the client rests on the lobby page in the
 * Main scene, and the server's first player uses the device's unique identifier as its account and
 * shares its name with the client.
 */
using DivinaMProtocol;
using UnityEngine;
using Xunit;

public class StartTests : IClassFixture<ClientFixture>
{
    readonly ClientFixture client;

    public StartTests(ClientFixture client) { this.client = client; }

    [Fact]
    public void TheStartLogsInAsAGuestAndReachesTheLobby()
    {
        Assert.Equal("4Main", Application.loadedLevelName);
        Assert.Equal(UIName.Main, Singleton<UIManager>.Instance.CurrentPage);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, client.Server.State.Players[0].Account);
        Assert.Equal(client.Server.State.Players[0].Info.Name, ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Name);
    }
}
