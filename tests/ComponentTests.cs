using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The scene components the start's scenes place run in the player loop.</summary>
public class ComponentTests
{
    /// <summary>The active object whose path ends in the given one (null: none).</summary>
    static Transform At(string path)
    {
        var go = Harness.Find(path);
        return go == null ? null : go.transform;
    }
    static bool Filling(string path) { var t = At(path); return t != null && t.GetComponent<Image>().fillAmount > 0.2f && t.GetComponent<Image>().fillAmount < 0.8f; }
    static bool Turned(string path) { var t = At(path); return t != null && t.localEulerAngles.z != 0; }
    static bool Pulsed(string path) { var t = At(path); return t != null && t.localScale.x > 1.05f; }
    static bool OnTop(string path) { var t = At(path); return t != null && t.GetComponents<Canvas>().Any(c => c.overrideSorting && c.sortingOrder == 20); }
    static void Until(Func<bool> fact, float seconds = 30f) { Assert.True(Harness.Until(fact, seconds)); }

    static void Enter(string account, int game)
    {
        Harness.Start();
        Harness.Login(account);
        Assert.True(Harness.EnterGame(game));
    }

    // Each game entered as a player does: the loading rings fill, the rays and the rainbow turn,
    // the question mark and the description buttons pulse, the alert layers sort above the game, the
    // test strips scroll down one item, wrap and count it, and G49's reel pointer shakes as the
    // symbols pass it.
    [Fact]
    public void DecorativeLoopsRunInTheGamesScenes()
    {
        Enter("c1g40", 40);
        Until(() => Filling("Platform/LoadingBar/Circle") && OnTop("Alert"));
        Until(() => SHNetWork.inst.loadingYet && At("LobbyMachine25/NO")?.GetComponent<Text>().text == "26");
        Assert.True(Harness.Screen.Click("LobbyMachine25"));          // a table no game-40 test sits at
        Until(() => Turned("MainGame/Effs/Rays") && Pulsed("MainGame/Question") && At("MainGame/TestStrip")?.GetComponent<testMove>().testData[0] == 10);

        Enter("c1g49", 49);
        Until(() => Filling("Login/Circle") && OnTop("Alert"));
        Until(() => G49.SPFakeSceneMgr.instance.sceneName == "Lobby" && At("LobbyAutopickBtn")?.GetComponent<UIEventListener>() != null);
        Assert.True(Harness.Screen.Click("LobbyAutopickBtn"));
        Until(() => Turned("Slot/rainbowParticle") && Pulsed("G49MainGame(Clone)/MainGameDescriptionBtn") && At("G49MainGame(Clone)/TestStrip")?.GetComponent<G49.testMove>().testData[0] == 10
            && At("SPIN/Button") != null);
        Assert.True(Harness.Screen.Click("SPIN/Button"));
        Until(() => Turned("Reels/Pointer"), 10f);

        Enter("c1g50", 50);
        Until(() => OnTop("Alert"));

        Harness.NoNetwork = "47";
        try { Enter("c1g47", 47); }
        finally { Harness.NoNetwork = ""; }
        Until(() => Filling("Loading/Wrap/Circle"));
        Input.Press(KeyCode.RightBracket);
        Until(() => Turned("MainGame/Effs/Rays") && Pulsed("MainGame/MainGameDescriptionBtn") && At("MainGame/TestStrip")?.GetComponent<STRIPPER.testMove>().testData[0] == 10);
    }

    // In the lobby after logging in: Tab / Z switch tile 40's highlight, tile 47 starts to flash,
    // tile 49's colour runs through the hues, the left arrow is an occluder, the cloud drifts and its
    // OnGUI button makes it one, the coin turns and the welcome sign goes.
    [Fact]
    public void HighlightingDecorationsRunInTheLobby()
    {
        Harness.Start();
        Harness.Login("c2lobby");
        Func<string, HighlightableObject> ho = p => At(p).GetComponent<HighlightableObject>();
        Assert.NotNull(At("Lobby/Welcome"));
        Input.Press(KeyCode.Tab);
        Until(() => ho("Grid/40").constantly, 1f);
        Input.Press(KeyCode.Z);
        Until(() => !ho("Grid/40").constantly, 1f);
        Assert.True(ho("Lobby/Left").occluder);
        Assert.True(Harness.Screen.Click("Toggle Occluder"));
        Until(() => ho("Lobby/Cloud").occluder, 1f);
        Color hue = ho("Grid/49").constantColor;
        float x = At("Lobby/Cloud").position.x, y = At("Lobby/Coin").localEulerAngles.y;
        Until(() => ho("Grid/47").flashing && At("Lobby/Welcome") == null && ho("Grid/49").constantColor != hue
            && At("Lobby/Cloud").position.x != x && At("Lobby/Coin").localEulerAngles.y != y, 20f);
    }
}
