// Game 49 (G49): each job through the program (login, the platform lobby's tile, the game's lobby
// and main game against the stand-in server, `next 49 MODE` for the features), then the game's rules
// (re-spin layers, scatters, win classes, the cells of the 40 lines) and the faults mended.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using G = G49.SPMainGame;

public class G49Tests
{
    static G49.SPServerModel M { get { return G49.SPServerModel.inst; } }
    static G49.MachineBonus Bonus { get { return M._machineBonus; } }

    static GameObject Find(string path) { return Harness.Find(path); }
    static bool Shown(string path) { return Find(path) != null; }
    static string Txt(string path) { var g = Find(path); return g == null ? null : g.GetComponent<Text>().text; }
    static void Click(string path) { Assert.True(Harness.Screen.Click(path), path); }
    static bool Until(Func<bool> f, float s = 30) { return Harness.Until(f, s); }
    /// <summary>Until, then one more frame (a new dialog's Start wires its buttons).</summary>
    static bool Wait(Func<bool> f, float s = 5) { bool ok = Harness.Until(f, s); Harness.Run(0.1f); return ok; }
    static int Sent(int cmd) { lock (Harness.Log) return Harness.Log.Count(l => l.Trim() == "送出的  cmmd_num  :" + cmd); }
    static bool Idle() { return M._States.RunbarSendTime == 0 && G.instance.isSlotOver; }
    static string Money(long v) { return v == 0 ? "0" : v.ToString("#,###"); }

    /// <summary>Logs in, clicks the platform lobby's game-49 tile and waits for the game's own lobby.</summary>
    static void Lobby(string account)
    {
        Harness.Start();
        Harness.Login(account);
        Assert.True(Harness.EnterGame(49));
        Assert.True(Wait(() => G49.SPFakeSceneMgr.instance != null && G49.SPFakeSceneMgr.instance.sceneName == "Lobby"
            && Txt("Table/LobbyMachine0/NO") == "1", 30));
    }

    /// <summary>... and sits at a table: each test its own from 10 up (the earlier tests' links still hold
    /// theirs; the auto-pick test takes the first free one).</summary>
    static void Table(string account, int table)
    {
        Lobby(account);
        Click("LobbyMachine" + table);
        Assert.True(Until(() => G49.SPFakeSceneMgr.instance.sceneName == "MainGame"));
        Harness.Run(0.5f);
    }

    static void Spin(string mode)
    {
        Harness.Next(49, mode);
        int sent = Sent(1012);
        Click("SPIN/Button");
        Assert.True(Until(() => Sent(1012) > sent && Bonus.LastTotalBet > 0, 5));
    }

    // The game's lobby and its keys: loading, token, pages, refused tables, the password,
    // then the main game's texts, bets, web pages, help pages (no spin while open) and mute.
    [Fact]
    public void LobbyTablesPasswordAndMainGameControls()
    {
        Lobby("g49lobby");
        Assert.True(G49.SPNetwork.instance.loadingYet);
        Assert.Equal(PlatformData.instance.gameToken, M.Token);
        Assert.Equal("G49LOBBY", M._playerInfo.ID.ToUpperInvariant());
        Assert.Equal("1", Txt("Table/LobbyMachine0/NO"));
        Assert.True(Shown("LobbyMachine7/Occupied"));                  // the stand-in's table 8 is taken

        Input.Press(KeyCode.RightArrow);                                // page 2 (tables 31-60)
        Assert.True(Until(() => Txt("LobbyMachine30/NO") == "31"));
        Click("LobbyPageLastBtn");
        Click("LobbyPageLastBtn");                                      // wraps round to page 4
        Assert.True(Until(() => Txt("LobbyMachine119/NO") == "120"));

        Click("LobbyMachine97");
        Assert.True(Until(() => Shown("Embed_ConfirmBox/Msg/TablePlaying")));
        Click("CancelExit");
        Click("LobbyMachine119");
        Assert.True(Until(() => Shown("Embed_ConfirmBox/Msg/TableFull")));
        Click("CloseBtn");
        Click("LobbyMachine93");
        Assert.True(Wait(() => Shown("Embed_TablePW/Hud/Password/InputField")));
        Harness.Screen.Type("Hud/Password/InputField", "1111");
        Click("Embed_TablePW/ConfirmExit");
        Assert.True(Wait(() => Shown("Embed_TablePW/ConfirmExit")));    // wrong: asked again
        Harness.Screen.Type("Hud/Password/InputField", "1234");
        Click("Embed_TablePW/ConfirmExit");
        Assert.True(Until(() => G49.SPFakeSceneMgr.instance.sceneName == "MainGame"));
        Harness.Run(0.5f);

        Assert.Equal("94", Txt("PLAY/machine_num/Text"));
        Assert.Equal("80", Txt("PLAY/totalbet/Txt"));
        Assert.Equal("0", Txt("PLAY/WIN/Text"));
        Assert.Equal(Bonus.NowPoint.ToString("#,###"), Txt("BottonBG/coinTxt"));
        Click("totalbet/up");
        Assert.Equal("200", Txt("PLAY/totalbet/Txt"));
        Input.Press(KeyCode.UpArrow);
        Harness.Run(0.2f);
        Assert.Equal("400", Txt("PLAY/totalbet/Txt"));
        Click("MaxBets");
        int top = M._BetTypes.Last();
        Assert.Equal((top * 40L).ToString("#,###"), Txt("PLAY/totalbet/Txt"));
        Assert.True(top * 40 <= PlatformData.instance.vipBetLimit.getBetLimit(int.Parse(M._playerInfo.VIPLV)));
        Click("MainGameBetsplusBtn");                                   // past the top: back to the first bet
        Assert.Equal("80", Txt("PLAY/totalbet/Txt"));

        Click("MainGameRankBtn");
        Assert.True(Harness.Logged("[OpenURL] http://portal.example/rank/rank_race.php"));

        Click("MainGameDescriptionBtn");
        Assert.True(Shown("Embed_Panel_Info/Page/Page1"));
        Click("RightBtn");
        Assert.True(Shown("Embed_Panel_Info/Page/Page2") && !Shown("Embed_Panel_Info/Page/Page1"));
        int spins = Sent(1012);
        Click("SPIN/Button");
        Harness.Run(1);
        Assert.Equal(spins, Sent(1012));
        Click("Embed_Panel_Info/CloseBtn");
        Harness.Run(0.1f);
        Assert.False(Shown("Embed_Panel_Info"));

        Click("MuteBtn");
        Assert.True(Until(() => AudioListener.volume == 0 && AudioListener.pause && !G49.Model.inst.isSound, 5));
        Click("MuteBtn");
        Assert.True(Until(() => AudioListener.volume > 0.9f && !AudioListener.pause && G49.Model.inst.isSound, 5));
    }

    // Auto-pick, leave keeping the table, the return prompt, leave without
    // keeping, the exit dialog and the platform home button.
    [Fact]
    public void AutoPickKeepTheTableComeBackAndLeave()
    {
        Lobby("g49keep");
        Click("LobbyAutopickBtn");
        Assert.True(Until(() => G49.SPFakeSceneMgr.instance.sceneName == "MainGame"));
        int kept = Bonus.TableNo;
        Harness.Run(0.5f);

        Click("PlayerUI/Home");
        Assert.True(Until(() => Shown("savemachine_vip/Keep"), 5));
        Click("savemachine_vip/Keep");
        Assert.True(Wait(() => G49.SPFakeSceneMgr.instance.sceneName == "Lobby" && Shown("LobbyMachine" + kept + "/Hold")));
        Assert.Equal(1, M._TableList.Keep);

        int other = Enumerable.Range(0, 30).First(i => i != kept && i % 10 != 3 && i % 30 != 29
            && !Shown("LobbyMachine" + i + "/Occupied") && !Shown("LobbyMachine" + i + "/Hold"));
        Click("LobbyMachine" + other);
        Assert.True(Until(() => Shown("Embed_IntoTable/machineTxt")));
        Assert.Equal((kept + 1).ToString(), Txt("Embed_IntoTable/machineTxt"));
        Click("Embed_IntoTable/ConfirmExit");
        Assert.True(Until(() => G49.SPFakeSceneMgr.instance.sceneName == "MainGame"));
        Assert.Equal(kept, Bonus.TableNo);
        Harness.Run(0.5f);

        Click("PlayerUI/Home");
        Assert.True(Until(() => Shown("closeButton"), 5));
        Click("closeButton");                                           // closing counts as not keeping
        Assert.True(Wait(() => G49.SPFakeSceneMgr.instance.sceneName == "Lobby"));
        Assert.False(Shown("LobbyMachine" + kept + "/Hold"));

        Click("LobbyExitBtn");
        Assert.True(Shown("Embed_ConfirmBox/Msg/Exit"));
        Click("CancelExit");
        Harness.Run(0.1f);
        Assert.False(Engine.QuitRequested);
        Click("LobbyExitBtn");
        Click("ConfirmExit");
        Assert.True(Engine.QuitRequested);

        Click("PlayerUI/Home");                                         // the platform's home: its lobby
        Assert.True(Until(() => Application.loadedLevelName == "Lobby"));
    }

    // Spin, stop and the space key: a spin swaps spin for stop and books the bet; the stop button ends the
    // reels at once unless a scatter pair makes reel 5 listen; space spins again and again; auto spins on
    // by itself until stopped.
    [Fact]
    public void SpinQuickStopSpaceAndAuto()
    {
        Table("g49spin", 10);
        long coin = Bonus.NowPoint;
        Spin("lose");
        Assert.True(Until(() => Shown("SPIN/Button_stop") && !Shown("SPIN/Button"), 2));
        Assert.True(Until(Idle));
        Assert.True(Shown("SPIN/Button") && !Shown("SPIN/Button_stop"));
        Assert.Equal(coin - 80, Bonus.NowPoint);

        var result = G.instance.lineCtrl.LinesCountInfo;
        Spin("lose");
        Assert.True(Until(() => G.instance.lineCtrl.LinesCountInfo != result));   // the result is read
        Click("SPIN/Button_stop");
        Assert.Equal(!G.instance.isListen, G.instance.m_ColumnAnim.All(c => c.runCount == c.endCount));
        Assert.True(Until(Idle));

        int sent = Sent(1012), got = Harness.ServerCount("g49spin t10] <- 1012");
        Func<int, bool> taken = k => Until(() => Sent(1012) == sent + k, 30)   // the server has spin k before the next mode is told
            && Harness.ServerCounted("g49spin t10] <- 1012", got + k);
        Harness.Next(49, "lose");
        Input.Press(KeyCode.Space);
        Assert.True(taken(1) && Until(Idle));
        Harness.Next(49, "lose");
        Input.Press(KeyCode.Space);
        Assert.True(taken(2) && Until(Idle));

        Harness.Next(49, "normal");
        Click("Auto");
        Assert.True(M._Auto.isAuto);
        Click("SPIN/Button");
        Assert.True(taken(3));
        Harness.Next(49, "lose");
        Assert.True(taken(4));                                             // the next spin with no click
        Click("SPIN/Button_stop");
        Assert.False(M._Auto.isAuto);

        Assert.True(Until(Idle, 10));                                     // "+10" then spin: ten spins, no more
        Click("MainGameDepositPlusBtn");
        Assert.Equal(10, M._Auto.AutoSpinTimes);
        for (int n = 0; n < 10; n++)
        {
            Harness.Next(49, "lose");
            if (n == 0) Click("SPIN/Button");
            Assert.True(taken(5 + n));
        }
        Assert.True(Until(() => !M._Auto.isAutoAndPlay && Idle() && Shown("SPIN/Button"), 30));
        Assert.Equal(sent + 14, Sent(1012));
    }

    // A wild on reel 3 bursts, turns the reel wild and plays the two re-spin layers with
    // reels 4 and then 2 added; the lines won are shown and their money reaches the win text.
    [Fact]
    public void WildRespinsPlayTheLaterLayersAndCountTheirLines()
    {
        Table("g49wild", 11);
        Spin("wild");
        Assert.True(Until(() => M._States.RunbarSendTime == 1 && G.instance.mainGameUI.WildBomb.activeSelf));
        var effect = G49.SPWildEffect.instance.m_effect;
        bool lines = false, layer1 = false, layer2 = false;               // a layer may win nothing: watch them all
        Assert.True(Until(() =>
        {
            lines |= G.instance.lineCtrl.m_lines.Any(l => l.activeSelf);
            layer1 |= G.instance.nowWildCount == 1 && effect.isOpen(0) && effect.isOpen(1) && !effect.isOpen(2);
            layer2 |= G.instance.nowWildCount == 2 && effect.isOpen(2);
            return layer2 && Idle() && Txt("PLAY/WIN/Text") == Money(Bonus.WinPoint);
        }, 200));                                                         // up to 40 lines a layer, 1 s each
        Assert.True(lines && layer1);
        Assert.Equal(0, G.instance.totalWildCount);
        Assert.True(Bonus.WinPoint > 0);
    }

    // The jackpot and its ticker: three jackpot scatters take the pool (1021 with the player's id), the
    // jackpot board counts it and hands it to the win text; the ticker shows the pool the server
    // pushes after taking it.
    [Fact]
    public void JackpotTakesThePoolThenTheTickerFollows()
    {
        Table("g49jp", 12);
        Assert.True(Until(() => Bonus.LinkBonus > 0 && pipe.GetStringFromNumber(Bonus.LinkBonus) == Txt("PlayerUI/JP/JP0/Text")));
        int pushes = Harness.ServerCount("g49jp t12] -> 1020 [");
        Spin("jackpot");
        Assert.True(Until(() => G.instance.mainGameUI.VIP_SpecialWin[2].activeSelf, 30));
        Assert.True(Bonus.MyJP_WinPoint > 0);
        Assert.True(Until(() => Txt("JackPotWin/WinMoney/moneyTxt") == Money(Bonus.MyJP_WinPoint), 10));
        Assert.True(Until(() => !G.instance.mainGameUI.VIP_SpecialWin[2].activeSelf, 10));
        Assert.True(Until(() => Txt("PLAY/WIN/Text") == Money(Bonus.WinPoint + Bonus.MyJP_WinPoint), 5));
        Assert.True(Until(() => Harness.ServerCount("g49jp t12] -> 1020 [") > pushes));
        long pool = long.Parse(Harness.ServerLine("g49jp t12] -> 1020 [").Split('[').Last().TrimEnd(']'));
        Assert.True(Until(() => Bonus.RealLinkBonus == pool && pipe.GetStringFromNumber(pool) == Txt("PlayerUI/JP/JP0/Text")));
    }

    // The features (with the HUD spin refused in a feature, the music level after its big win):
    // feature scatters get listen overlays, the box pick shows the server's type under the box
    // clicked, the instant prize counts 8 x the total bet, and the bonus ends with the big-win board.
    [Fact]
    public void FeatureBoxPickAndInstantPrize()
    {
        Table("g49prize", 14);
        Spin("bonus1");
        Assert.True(Until(() => G.instance.mainGameUI.listenEffect.activeSelf));
        Assert.True(Until(Idle));
        foreach (int pos in G.instance.fretureSlotPos)
            Assert.Contains(G.instance.lineCtrl.m_slots[pos].transform.Cast<Transform>(), t => t.name.StartsWith("ScatterListen"));
        Assert.True(Until(() => Shown("BoxPick/Box1"), 20));
        Assert.True(G.instance.mainGameUI.maskPanel.activeSelf);
        int sent = Sent(1012);
        Click("SPIN/Button");
        Click("BoxPick/Box1");
        Assert.True(Shown("Prize1/text/即時獎金") && Shown("Prize1/youhavewon"));
        Assert.Equal(sent, Sent(1012));
        Assert.True(Until(() => Txt("Calculate8X/Win") == Money(8 * 80), 15));
        var vip = G.instance.mainGameUI.VIP_SpecialWin;
        Assert.True(Until(() => vip[0].activeSelf || vip[1].activeSelf, 20));   // (8 x bet + line win) / bet >= 8
        Assert.True(Until(() => !G.instance.isFretureGame, 20));
        Assert.False(G.instance.mainGameUI.maskPanel.activeSelf);
        Assert.Equal(0.65f, G49.Audio.inst.BGM.BGMax);
    }

    // The box pick opens by itself after 15 s; five free spins are sliced from 1026, the counter
    // runs down, and the result panel counts the server's free-spin total.
    [Fact]
    public void FreeSpinsPlayFiveSlicesAndShowTheTotal()
    {
        Table("g49free", 15);
        Spin("bonus2");
        Assert.True(Until(() => G.instance.mainGameUI.freeSpinBtn.activeSelf, 60));
        var left = new HashSet<string>();
        Assert.True(Until(() => { left.Add(Txt("freeSpinBtn/text1")); return !G.instance.isFreeSpin; }, 120));
        Assert.Subset(left, new HashSet<string> { "4", "3", "2", "1", "0" });
        Assert.Equal(Money(Bonus.MyFreeGame2_WinPoint), G.instance.bonusGame.calculate8X.winText.text);
        Assert.True(Until(() => !G.instance.isFretureGame, 30));
    }

    // The card game and its rule (1 +2, 2 +3, 3 +5, 4 +10 to the number; 5/6/7 +1/+2/+3 to the
    // multiplier; 0 ends): each card opened shows the server's next card, the sums follow the rule.
    [Fact]
    public void CardPickFollowsTheCardRule()
    {
        Table("g49cards", 16);
        Spin("bonus3");
        Assert.True(Until(() => Shown("BoxPick/Box0"), 30));
        Click("BoxPick/Box0");
        Assert.True(Until(() => Shown("CardPick/Text_bet"), 10));
        Harness.Run(5);                                                 // the cards flash first
        int[] cards = Bonus.MyFreeGame3_CardList;
        int number = 1, multiplier = 1;
        for (int k = 0; k < 8; k++)
        {
            Click("card/Button_0" + (k + 1));
            if (cards[k] == 0) break;
            if (cards[k] <= 4) number += new[] { 2, 3, 5, 10 }[cards[k] - 1];
            else multiplier += cards[k] - 4;
            Assert.Equal(number.ToString(), Txt("CardPick/Text_bet"));
            Assert.Equal(multiplier.ToString(), Txt("CardPick/Text_multiplier"));
            Assert.Equal((number * multiplier).ToString(), Txt("CardPick/Text_score"));
        }
        Assert.True(Until(() => Txt("calculate/Total_win") == Money(Bonus.MyFreeGame3_WinPoint), 10));
        Assert.Equal(Money(number * multiplier), Txt("calculate/Total_Multiplier"));
        Assert.True(Until(() => !G.instance.isFretureGame, 40));
    }

    // The marquee runs the XML messages, a system message (1001) comes next, and the
    // Delete key's debug hook queues its test lines.
    [Fact]
    public void MarqueeSystemMessageAndDebugHook()
    {
        Table("g49led", 18);
        string[] xml = M._ServerMessage.XmlMessages;
        Assert.Equal(3, xml.Length);
        Assert.True(Until(() => xml.Contains(Txt("MarqueeBackground/LedMessageText"))));
        Harness.Tell("msg 第八台開出大獎");
        Assert.True(Until(() => Txt("MarqueeBackground/LedMessageText") == "第八台開出大獎", 20));
        Input.Press(KeyCode.Delete);
        Assert.True(Until(() => Txt("MarqueeBackground/LedMessageText") == "跑馬燈測試一", 60));
    }

    // Player info and items from 1012/1005; too small a balance brings the no-money box
    // and no spin; a dropped link brings the disconnect box, whose buttons all quit.
    [Fact]
    public void PlayerInfoItemsNoMoneyAndDisconnect()
    {
        Table("g49poor", 19);
        Assert.Equal(2, M._playerItem.KeepCount);
        Assert.Equal(1, M._playerItem.SuperKeepCount);
        Assert.Equal(long.Parse(M._playerInfo.PPOINT), Bonus.NowPoint);
        G49.Control.inst.S2C_LinkPlayerInfo_Inner(0, M._playerInfo.SID, M._playerInfo.Option.Replace("PPOINT=" + M._playerInfo.PPOINT, "PPOINT=79"));
        Assert.Equal(79, Bonus.NowPoint);
        int sent = Sent(1012);
        Click("SPIN/Button");
        Assert.True(Shown("Embed_ConfirmBox/Msg/NoMoney"));
        Harness.Run(0.5f);
        Assert.Equal(sent, Sent(1012));
        Click("CloseBtn");

        Harness.Tell("drop 49");
        Assert.True(Until(() => Shown("Embed_ConfirmBox/Msg/Disconnected"), 60));   // the 45 s watchdog
        Click("CloseBtn");
        Assert.True(Engine.QuitRequested);
    }

    // The rules: a re-spin for each layer after the first that is not all 255, jackpot / feature on 3
    // scatters of layer 0 only, the listen flag on two (not when the second is on reel 5), and the big
    // (8 x) / mega (20 x) class of win / total bet (a jackpot keeps its class).
    [Fact]
    public void LayerZeroRulesRespinCountAndWinClass()
    {
        Table("g49rules", 20);
        var c = G49.Control.inst;
        foreach (var (empty, respins) in new[] { (40, 0), (20, 1), (0, 2) })
        {
            int[] bar = Enumerable.Range(0, 60).Select(i => i >= 60 - empty ? 255 : i % 4).ToArray();
            c.S2C_RunBAR_Inner(bar, new int[120], new int[120], new int[120], 0, Bonus.NowPoint, 0);
            Assert.Equal(respins, G.instance.totalWildCount);
            Assert.Equal(respins > 0, G.instance.isHasWild);
        }
        var g = G.instance;
        int[] Grid(params (int pos, int sym)[] set) { var b = Enumerable.Repeat(255, 60).ToArray(); for (int i = 0; i < 20; i++) b[i] = 1; foreach (var s in set) b[s.pos] = s.sym; return b; }
        void Check(int[] bar, bool jp, bool fg, bool listen) { g.isListen = false; g.isJackPot = false; g.isFretureGame = false; g.chkIsJacrkPotAndFreturnGame(bar); Assert.Equal((jp, fg, listen), (g.isJackPot, g.isFretureGame, g.isListen)); }
        Check(Grid((2, 9), (8, 9)), false, false, true);                // two jackpot scatters, the last not on reel 5
        Check(Grid((2, 9), (14, 9)), false, false, false);              // ... the last on reel 5
        Check(Grid((2, 9), (8, 9), (19, 9)), true, false, true);
        Assert.Equal(3, g.winType);
        Check(Grid((0, 10), (12, 10), (24, 10)), false, false, true);   // the third is in layer 1
        Check(Grid((0, 10), (12, 10), (4, 10)), false, true, true);

        Bonus.TotalBet = 80;
        g.isJackPot = false;
        foreach (var (win, type) in new[] { (80L * 8 - 1, 0), (80L * 8, 1), (80L * 20 - 1, 1), (80L * 20, 2) })
        {
            g.chkIsBigWinAndMegaWin(win);
            Assert.Equal(type, g.winType);
        }
        g.winType = 3; g.isJackPot = true;
        g.chkIsBigWinAndMegaWin(80L * 20);
        Assert.Equal(3, g.winType);
        g.isJackPot = false; g.winType = 0;
    }

    // The cells each of the 40 lines animates (row per reel; cell = row * 5 + reel).
    [Fact]
    public void FortyLinesAnimateTheirCells()
    {
        Table("g49lines", 21);
        string[] rows = ("00000 11111 22222 33333 01210 12321 21012 32123 01110 10001 23332 32223 00100 11011 22322 33233 "
                       + "00012 11233 22100 33321 01233 10011 23322 32100 01000 10111 23222 32333 00123 11001 22332 33210 "
                       + "01122 10000 23333 32211 01010 10101 23232 32323").Split(' ');
        var lines = G.instance.lineCtrl;
        G49.Control.inst.S2C_RunBAR_Inner(Enumerable.Range(0, 60).Select(i => i < 20 ? i % 8 : 255).ToArray(),
            new int[120], new int[120], new int[120], 0, Bonus.NowPoint, 0);
        Assert.True(Until(Idle));
        for (int l = 0; l < 40; l++)
        {
            lines.destroyBarAnim();
            Harness.Run(0.05f);
            lines.showWinCountSlotAnim(new Dictionary<string, int> { { "Line", l }, { "Money", 0 }, { "Count", 5 } }, 0);
            var cells = Enumerable.Range(0, 20).Where(p => lines.m_slots[p].transform.childCount > 0);
            Assert.Equal(Enumerable.Range(0, 5).Select(r => (rows[l][r] - '0') * 5 + r).OrderBy(p => p), cells);
        }
    }

    // Faults: the link-bonus count-up on a rise of 1; a spin whose re-spin layers win nothing; a free
    // spin with no wild and no win.
    [Fact]
    public void RiseOfOneZeroWinRespinsAndLosingFreeSpinsGoOn()
    {
        Table("g49faults", 22);
        var c = G49.Control.inst;
        c.S2C_LinkBonus_Inner(Bonus.RealLinkBonus + 1);
        Harness.Run(1);
        Assert.Equal(Bonus.RealLinkBonus, Bonus.LinkBonus);
        Assert.False(Harness.Logged("DivideByZeroException"));

        int[] bar = new int[60];
        for (int i = 0; i < 60; i++) bar[i] = i % 5 == 2 ? 8 : i % 5 == 1 ? 1 : 0;   // reel 3 wild, reels 1/2 never match
        M._States.RunbarSendTime = 1;
        c.S2C_RunBAR_Inner(bar, new int[120], new int[120], new int[120], 0, Bonus.NowPoint, 0);
        Assert.True(Until(() => G.instance.nowWildCount == 2 && Idle(), 40));

        int[] feature = Enumerable.Range(0, 60).Select(i => i < 20 ? (i == 0 || i == 2 || i == 4 ? 10 : 1 + i % 2) : 255).ToArray();
        int[] free = Enumerable.Range(0, 300).Select(i => i % 60 < 20 ? 1 + i % 2 : 255).ToArray();
        c.S2C_RunBAR_Inner(feature, new int[120], new int[120], new int[120], 0, Bonus.NowPoint, 0);
        c.S2C_SubGame2RunBAR_Inner(free, new int[600], new int[600], new int[600], 0, Bonus.NowPoint);
        Assert.True(Until(() => Shown("BoxPick/Box2"), 20));
        Click("BoxPick/Box2");
        Assert.True(Until(() => G.instance.isFreeSpin, 20));
        Assert.True(Until(() => !G.instance.isFretureGame, 90));
    }

    // No-network mode (an inspector setting) leaves the intro for the lobby.
    [Fact]
    public void NoNetworkIntroGoesToTheLobby()
    {
        Harness.Start();
        Harness.Login("g49nonet");
        Assert.True(Harness.EnterGame(49));                            // loaded, no Update yet
        M._NetworkType = NetworkType.NoNetwork;
        Assert.True(Until(() => G49.SPFakeSceneMgr.instance.sceneName == "Lobby"));
        Assert.Equal("LobbyScene", M._States.FSMState);
    }
}
