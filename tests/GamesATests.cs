// Game 40 and STRIPPER classes written for issue 4: the jackpot flop game (T17) and the SH alert (S10).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class GamesATests
{
    static GameObject Child(GameObject parent, string name)
    {
        return parent.transform.FindChild(name).gameObject;
    }

    // T17: the cards show the scripted drama (the awarded jackpot's third match comes last), the
    // rest lock, and after the jackpot board the game is gone and its callback ran once.
    [Fact]
    public void FlopGameRevealsTheDramaThenCallsBackOnce()
    {
        Engine.Reset();
        GameObject prefab = Engine.BuildAsset(() =>
        {
            var go = new GameObject("JackpotGamePrefab");
            var flop = go.AddComponent<STRIPPER.FlopGamePrefabs>();
            flop.Cards = new Button[9];
            for (int i = 0; i < flop.Cards.Length; i++)
            {
                GameObject card = Child(go, "Card" + i);
                flop.Cards[i] = card.AddComponent<Button>();
                for (int j = 0; j < 3; j++) Child(card, "JP" + (j + 1)).SetActive(false);
            }
            return go;
        });
        new GameObject("ServerModel").AddComponent<ServerModel>();
        STRIPPER.ServerModel model = null;
        Engine.Build(() =>
        {
            model = new GameObject("Model").AddComponent<STRIPPER.ServerModel>();
            new GameObject("Control").AddComponent<STRIPPER.Control>();
            new GameObject("Audio").AddComponent<STRIPPER.Audio>();
            new GameObject("MainGame").AddComponent<MainGameInterface>().JackpotGame = prefab;
            Child(new GameObject("SlotRun"), "Mask");
            GameObject board = Child(new GameObject("InFocus"), "Count_Jackpot");
            var movie = board.AddComponent<StripperMovieCtrl>();
            movie.MovieStr = new[] { "jackpot" };
            movie.scrMedia = board.AddComponent<MediaPlayerCtrl>();
        });
        model._machineBonus.MyJP_WinPoint = 50000;
        int calls = 0;
        STRIPPER.View.inst.DoJackpotGame(1, () => calls++);
        Engine.Frame(0.1f);

        Button[] cards = GameObject.Find("JackpotGame").GetComponent<STRIPPER.FlopGamePrefabs>().Cards;
        var shown = new List<int>();
        foreach (Button card in cards)
        {
            if (!card.interactable) break;
            ExecuteEvents.Click(card.gameObject);
            shown.Add(Enumerable.Range(0, 3).Single(j => card.transform.GetChild(j).gameObject.activeSelf));
        }
        Assert.Equal(1, shown.Last());
        Assert.Equal(3, shown.Count(j => j == 1));
        Assert.All(new[] { 0, 2 }, j => Assert.True(shown.Count(k => k == j) < 3));
        Assert.All(cards, c => Assert.False(c.interactable));
        Assert.Equal(0, calls);

        for (int i = 0; i < 60; i++) Engine.Frame(0.1f);
        Assert.Equal(1, calls);
        Assert.Null(GameObject.Find("JackpotGame"));
    }

    // S10: the no-money box shows its texts with one centred button, which closes and empties it.
    [Fact]
    public void NoMoneyBoxShowsOneButtonThatClosesIt()
    {
        Engine.Reset();
        GameObject box = Engine.BuildAsset(() =>
        {
            var go = new GameObject("Panel_ConfirmBox");
            go.AddComponent<Alert_ConfirmBox>();
            foreach (string b in new[] { "BTN_0", "BTN_1", "BTN_CLose" }) Child(go, b).AddComponent<Button>();
            Child(go, "BTN_0").transform.localPosition = new Vector3(-150f, 0f, 0f);
            return go;
        });
        var controlObject = new GameObject("Control");
        controlObject.SetActive(false);
        Control.inst = controlObject.AddComponent<Control>();
        Control.inst.Alerts = new[] { box };
        Engine.Build(() =>
        {
            new GameObject("Audio").AddComponent<Audio>();
            new GameObject("Alert").AddComponent<Alert>();
        });

        Alert.inst.NoMoney();
        Engine.Frame(0.1f);
        GameObject shown = GameObject.Find("Embed_Panel_ConfirmBox");
        Assert.NotNull(GameObject.Find("Alert/BG"));
        Assert.Equal("金幣不夠", shown.transform.FindChild("H1").GetComponent<Text>().text);
        Assert.Equal("你的金幣不夠了", shown.transform.FindChild("P/Span").GetComponent<Text>().text);
        Assert.Equal("確定", shown.transform.FindChild("BTN_0/Text").GetComponent<Text>().text);
        Assert.Equal(0f, shown.transform.FindChild("BTN_0").localPosition.x);
        Assert.Null(GameObject.Find("Embed_Panel_ConfirmBox/BTN_1"));
        Assert.Null(GameObject.Find("Embed_Panel_ConfirmBox/BTN_CLose"));

        ExecuteEvents.Click(shown.transform.FindChild("BTN_0").gameObject);
        Engine.Frame(0.1f);
        Engine.Frame(0.1f);
        Assert.Null(GameObject.Find("Alert/BG"));
        Assert.Equal(0, Alert.inst.Parent.childCount);
    }
}
