using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;
using Xunit;

/// <summary>
/// Over loopback, port 25000; all in one class, so that no two tests use the port at once.
/// </summary>
public class NetworkTests
{
    NetworkServerUI server;
    NetworkClient phone;

    void Lobby(int playersCount)
    {
        // Messages still on their way from an earlier test reach the scene they were sent to.
        Input.touchCount = 0;
        Thread.Sleep(50);
        Play.Frames(1);
        Play.Load("Game");
        Play.Press(KeyCode.Alpha1 + playersCount - 1);
        server = Play.All<NetworkServerUI>()[0];
        phone = new NetworkClient();
        phone.Connect("127.0.0.1", 25000);
        Assert.True(Play.Until(() => phone.isConnected));
    }

    void Send(string value)
    {
        phone.Send(888, new StringMessage { value = value });
    }

    [Fact]
    public void APhoneJoinsStartsTheWavesAndMovesItsPlayer()
    {
        Lobby(1);
        Send("p|0.75|0.5");
        Assert.True(Play.Until(() => Play.All<Food>().Length == 5));
        for (int i = 0; i < 60; i++)
            Send("p|1.5|0.5");
        Assert.True(Play.Until(() => Play.Gripper(1).transform.position.x > 7.87f));
        Thread.Sleep(50);
        Play.Frames(1);
        Assert.Equal(8 - 0.5f / 4, Play.Gripper(1).transform.position.x, 3);
    }

    [Fact]
    public void ThePhoneConnectsAndSendsTouchesAsScreenFractions()
    {
        Lobby(2);
        Scenes.Controller();
        NetworkClientUI client = Play.All<NetworkClientUI>()[0];
        MoveClient cursor = Play.All<MoveClient>()[0];
        Input.touch = new Touch { position = new Vector2(1440, 810), phase = TouchPhase.Moved };
        Input.touchCount = 1;
        Play.Frames(10);
        Assert.Empty(server.mappingPlayer);
        Input.mousePosition = new Vector3(100, 1000);
        Random.InitState(1);
        Play.Press(0);
        Assert.True(Play.Until(() => Play.Gripper(1).transform.position.x > 3.95f));
        Assert.True(client.isConnect());
        // Touching (1440, 810) of 1920 x 1080 sends 0.75|0.75, which is (4, 2.25) in the world.
        Assert.True((Play.Gripper(1).transform.position - new Vector3(4, 2.25f)).sqrMagnitude < 0.01f);
        Assert.True((cursor.transform.position - new Vector3(4, 2.25f)).sqrMagnitude < 0.01f);

        // A second phone with the same random state takes player 2, and the game starts.
        Object.Destroy(client.gameObject);
        Object.Destroy(cursor.gameObject);
        Scenes.Controller();
        Play.Frames(1);
        Random.InitState(1);
        Play.Press(0);
        Assert.True(Play.Until(() => Play.All<Food>().Length == 5));
        Assert.Equal(2, server.mappingPlayer.Count);
    }

    [Fact]
    public void TheLobbyTakesIdsInOrderAndIgnoresMalformedMessages()
    {
        Lobby(2);
        Send("a|0.5|0.5");
        Send("a|0.5|0.5");
        Send("abc");
        Send("a|1");
        Send("a|x|1");
        Assert.True(Play.Until(() => server.mappingPlayer.Count == 1));
        Thread.Sleep(50);
        Play.Frames(1);
        // The first message only joins; the second moves a sixth of the way to the centre.
        Assert.Equal(new Vector3(-5, 0), Play.Gripper(1).transform.position);
        Assert.Empty(Play.All<Food>());
        Send("b|0.5|0.5");
        Send("c|0.5|0.5");
        Assert.True(Play.Until(() => Play.All<Food>().Length == 5));
        Thread.Sleep(50);
        Play.Frames(1);
        Assert.Equal(new[] { "a", "b" }, server.mappingPlayer.Keys);
        Assert.Equal(server.playerS.Take(2), server.mappingPlayer.Values);
    }
}
