using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    [Fact]
    public void AnAccountLogsInToTheLobby()
    {
        Harness.Start();
        Harness.Login("lobby1");
        Assert.NotNull(GameObject.Find("Lobby"));
        Assert.True(PlatformData.instance.isPlayerInfo);
    }
}
