using UnityEngine;
using Xunit;

public class StartTests : HostTest
{
    [Fact]
    public void StartConnectsAndReachesTheLobby()
    {
        Scenes.Play("Login");
        Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Lobby", 5f));
        Assert.True(PhotonNetwork.insideLobby);
    }

    [Fact]
    public void GameSpawnsTheOwnPlayer()
    {
        NetworkPlayer me = Scenes.InRoom();
        Game game = GameObject.FindGameObjectWithTag("ItemDatabase").GetComponent<Game>();
        Assert.True(me.photonView.isMine);
        Assert.Equal(100, me.currHp);
        Assert.Equal(1f, game.hpBar.fillAmount);
    }
}
