// Game 40 (root Control / View / SHNetWork, scene "SH") played through the program: login, the
// game's tile in the lobby, the machine lobby, the main game against the stand-in server
// (`next 40 MODE`, `next 40 grid:...` for a given result); then the rules the jobs rest on and the
// faults mended on them. Each test sits at its own table (the server keeps earlier players seated).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Game40Tests
{
    static MachineBonus Bonus { get { return SHServerModel.inst._machineBonus; } }
    static MachineState States { get { return SHServerModel.inst._States; } }
    static string State { get { return States.FSMState; } }

    static string Shown(string path)
    {
        GameObject go = GameObject.Find(path);
        return go == null ? null : go.GetComponent<Text>().text;
    }

    static bool Active(string path) { return GameObject.Find(path) != null; }

    static void Click(string name) { Assert.True(Harness.Screen.Click(name), name); }

    /// <summary>Logs in, enters game 40 from the lobby and waits for the machine list.</summary>
    static void Enter(string account)
    {
        Harness.Start();
        Harness.Login(account);
        Assert.True(Harness.EnterGame(40));
        Assert.True(Harness.Until(() => Shown("MachineLobby/Tables/LobbyMachine0/NO") == "1"));
    }

    static void Sit(int table)
    {
        Click("LobbyMachine" + table);
        Assert.True(Harness.Until(() => State == "MainGameScene"));
    }

    static void Tell(string mode) { Harness.Next(40, mode); }

    /// <summary>
    /// One spin (its result mode told to the server first), watched frame by frame until it is over;
    /// returns the reels' tick counts as the reels start.
    /// </summary>
    static int[] Spin(string mode = null, System.Action watch = null, float seconds = 120f)
    {
        if (mode != null) Tell(mode);
        Click("MainGameSpinBtn");
        Assert.True(Harness.Until(() => State == "OnRotate"));
        int[] ticks = (int[])States.SlotRotateTime.Clone();
        Assert.True(Harness.Until(() => { if (watch != null) watch(); return State == "OnSlotStop"; }, seconds));
        return ticks;
    }

    static readonly string[] Symbols = { "L0", "L1", "L2", "L3", "H4", "H5", "H6", "H7", "WILD", "JP", "BONUS" };

    static string Grid(params int[] cells) { return "grid:" + string.Join(",", cells); }

    // The loading bar fills and goes (it waited the wrong way round on the
    // connection), the player's record and items are read, the first list is drawn at once (it
    // waited for a second list), paging goes round both ways over TotalPage, the info panel opens
    // and closes, and the exit goes back to the platform lobby.
    [Fact]
    public void IntroListPagingInfoAndExit()
    {
        Enter("g40list");
        Assert.True(Harness.Until(() => SHNetWork.inst.loadingYet));
        Harness.Run(1f);
        Assert.False(P_GameCtrl.instance.loadingBar.gameObject.activeSelf);
        Assert.Equal(long.Parse(SHServerModel.inst._playerInfo.PPOINT), Bonus.NowPoint);
        Assert.Equal(2, SHServerModel.inst._playerItem.KeepCount);
        Assert.Equal("g40list", SHServerModel.inst._InitGame.ID);
        Assert.Equal("有人", Shown("MachineLobby/Tables/LobbyMachine7/Occupied/Text"));

        Click("LobbyPageLastBtn");
        Assert.True(Harness.Until(() => Shown("MachineLobby/Tables/LobbyMachine90/NO") == "91"));
        Click("LobbyPageNextBtn");
        Assert.True(Harness.Until(() => Shown("MachineLobby/Tables/LobbyMachine0/NO") == "1"));
        Click("LobbyPageNextBtn");
        Assert.True(Harness.Until(() => Shown("MachineLobby/Tables/LobbyMachine30/NO") == "31"));

        Click("LobbyInfoBtn");
        Harness.Run(0.5f);
        Assert.Equal("遊戲說明", Shown("AlertParent/Embed_Panel_Info/Title"));
        Click("Embed_Panel_Info/CloseBtn");
        Harness.Run(0.5f);
        Assert.False(Active("AlertParent/Embed_Panel_Info"));

        Click("LobbyExitBtn");
        Assert.True(Harness.Until(() => Application.loadedLevelName == "Lobby"));
    }

    // A taken table and a full one say so; a table with a password asks for it; leaving
    // with keep holds the table; choosing another table then asks about the kept one.
    [Fact]
    public void PasswordTableKeepAndTheKeptTablePrompt()
    {
        Enter("g40keep");
        Click("LobbyMachine7");
        Assert.True(Harness.Until(() => Shown("Embed_Panel_ConfirmBox/H1") == "機台有人"));
        Click("Embed_Panel_ConfirmBox/BTN_0");
        Click("LobbyMachine29");
        Assert.True(Harness.Until(() => Shown("Embed_Panel_ConfirmBox/H1") == "座位已滿"));
        Click("Embed_Panel_ConfirmBox/BTN_0");

        Click("LobbyMachine13");
        Assert.True(Harness.Until(() => Active("AlertParent/Embed_Panel_TablePW")));
        Harness.Run(0.1f);
        Assert.True(Harness.Screen.Type("Embed_Panel_TablePW/Hud/Password/InputField", "1234"));
        Click("ConfirmExit");
        Assert.True(Harness.Until(() => State == "MainGameScene"));
        Assert.Equal(13, Bonus.TableNo);

        Click("MainGameExitBtn");
        Assert.True(Harness.Until(() => Active("AlertParent/savemachine_msg(Clone)/savemachine_vip/Keep")));
        Click("savemachine_vip/Keep");
        Assert.True(Harness.Until(() => State == "LobbyScene" && Active("LobbyMachine13/Hold")));
        Assert.EndsWith("<- 1011 [1, \"1234\", 2, 1]", Harness.ServerLine("g40keep] <- 1011"));   // the keep items go along
        Assert.Matches("^0:(29|30)$", Shown("LobbyMachine13/Hold/Time"));

        Click("LobbyMachine15");
        Assert.True(Harness.Until(() => Shown("Embed_Panel_ConfirmBox/H1") == "你有保留的機台"));
        Assert.Equal("你已經保留了第 14 號機台，確定要前往第 16 號機台嗎？", Shown("Embed_Panel_ConfirmBox/P/Span"));
        Click("Embed_Panel_ConfirmBox/BTN_1");
        Assert.True(Harness.Until(() => State == "MainGameScene"));
        Assert.Equal(15, Bonus.TableNo);
    }

    // Auto-pick seats at a free table; leaving without keep holds nothing.
    [Fact]
    public void AutoPickAndLeaveWithoutKeeping()
    {
        Enter("g40auto");
        Click("LobbyAutopickBtn");
        Assert.True(Harness.Until(() => State == "MainGameScene"));
        int table = Bonus.TableNo;
        Click("MainGameExitBtn");
        Assert.True(Harness.Until(() => Active("savemachine_vip/NoKeep")));
        Click("savemachine_vip/NoKeep");
        Assert.True(Harness.Until(() => State == "LobbyScene" && Shown("LobbyMachine" + table + "/NO") != null));
        Assert.False(Active("LobbyMachine" + table + "/Hold"));
        Assert.True(Harness.Until(() => Harness.ServerSaid("g40auto] <- 1011 [0,")));
    }

    // The machine's number and bet show; the bets are the G40 bets up to the
    // VIP level's limit, stepping round both ways; a spin costs the total bet and its reels stop on
    // the server's grid (question marks turned over on the lower rows included); stop cuts every
    // reel to its last ticks; auto counts down by ten-spin steps and 100 is endless; without the
    // bet in hand the spin brings the no-money box (one centred button that closes it).
    [Fact]
    public void BetsSpinStopAndAutoSpin()
    {
        Enter("g40spin");
        Sit(1);
        Assert.Equal("2", Shown("PLAY/machine_num/Text"));
        Assert.Equal(new[] { 3, 5, 10, 20, 40, 100, 200, 400, 600, 800, 1000, 1500, 2000 }, SHServerModel.inst._BetTypes);
        Assert.Equal("150", Shown("PLAY/totalbet/Txt"));
        Click("MainGameBetsBetsMinusBtn");
        Assert.Equal(100000, Bonus.TotalBet);
        Click("MainGameBetsplusBtn");
        Click("MainGameBetsplusBtn");
        Assert.Equal("250", Shown("PLAY/totalbet/Txt"));
        string info = SHServerModel.inst._playerInfo.Option;
        Control.inst.S2C_LinkPlayerInfo_Inner(0, 0, info.Replace("VIPLV=1", "VIPLV=0"));
        Assert.Equal(1000, SHServerModel.inst._BetTypes.Last());
        Control.inst.S2C_LinkPlayerInfo_Inner(0, 0, info);

        long before = Bonus.RealNowPoint;
        int[] grid = { 0, 4, 5, 3, 1, 0, 8, 0, 2, 6, 6, 2, 0, 1, 7 };     // question marks on the lower rows of reel 3
        Spin(Grid(grid));
        Assert.True(Harness.Until(() => Object.FindObjectsOfType<QuestPrize>().Length == 0));
        string[] rows = { "Top", "Middle", "Bottom" };
        Assert.Equal(grid.Select(c => Symbols[c]), grid.Select((c, i) => GameObject.Find("show/Reel" + i % 5 + "/" + rows[i / 5]).GetComponent<Image>().sprite.name));
        Assert.Equal(before - 250 + Bonus.RealWinPoint, Bonus.RealNowPoint);
        Assert.True(Harness.Until(() => Shown("BottonBG/coinTxt") == Bonus.RealNowPoint.ToString("N0")));

        Tell("lose");
        Click("MainGameSpinBtn");
        Assert.True(Harness.Until(() => State == "OnRotate"));
        Click("MainGameStopBtn");
        Assert.All(States.SlotRotateTime, t => Assert.True(t <= 5));
        Assert.True(Harness.Until(() => State == "OnSlotStop"));

        for (int i = 0; i < 11; i++) Click("MainGameDepositPlusBtn");
        Assert.True(SHServerModel.inst._Auto.isAuto);
        Click("MainGameDepositMinusBtn");
        Click("MainGameDepositMinusBtn");
        Assert.Equal(80, SHServerModel.inst._Auto.AutoSpinTimes);
        Assert.False(SHServerModel.inst._Auto.isAuto);
        for (int i = 0; i < 7; i++) Click("MainGameDepositMinusBtn");
        Assert.Equal(10, SHServerModel.inst._Auto.AutoSpinTimes);
        int spins = Harness.ServerCount("g40spin t1] <- 1012");
        Tell("lose");
        Click("MainGameSpinBtn");
        Assert.True(Harness.Until(() => SHServerModel.inst._Auto.AutoSpinTimes == 9));
        Assert.True(Harness.ServerCounted("g40spin t1] <- 1012", spins + 1));   // taken before the next mode is told
        Tell("lose");
        Assert.True(Harness.Until(() => SHServerModel.inst._Auto.AutoSpinTimes == 8));
        Click("MainGameStopBtn");
        Assert.Equal(0, SHServerModel.inst._Auto.AutoSpinTimes);
        Assert.True(Harness.Until(() => State == "OnSlotStop" && !SHServerModel.inst._Auto.isAutoAndPlay));

        spins = Harness.ServerCount("g40spin t1] <- 1012");              // too few coins: the no-money box, no spin
        Bonus.RealNowPoint = Bonus.TotalBet - 1;
        Click("MainGameSpinBtn");
        Assert.Equal(0, States.RunbarSendTime);
        Assert.True(Harness.Until(() => Shown("Embed_Panel_ConfirmBox/H1") == "金幣不夠" && !Active("Embed_Panel_ConfirmBox/BTN_1")));
        Assert.Equal("你的金幣不夠了", Shown("Embed_Panel_ConfirmBox/P/Span"));
        Assert.Equal(0f, GameObject.Find("Embed_Panel_ConfirmBox/BTN_0").transform.localPosition.x);
        Click("Embed_Panel_ConfirmBox/BTN_0");
        Assert.True(Harness.Until(() => !Active("Embed_Panel_ConfirmBox")));
        Assert.Equal(spins, Harness.ServerCount("g40spin t1] <- 1012"));
    }

    // The 1024 result is read into the lines, the reels and the win slices; stacked
    // question marks turn over into their symbols; a fully stacked high-pay run and a full wild
    // reel get big pictures; the board goes by the win's multiple of the bet (20x mega, 8x big,
    // below that the lines loop while the win counts up, line by line, to the server's figures).
    [Fact]
    public void WinLinesCountUpBigPicturesAndBoards()
    {
        Enter("g40lines");
        Sit(2);
        Spin("lose");

        bool mega = false, big = false;
        int[] ticks = Spin(Grid(0, 6, 6, 6, 8, 6, 6, 6, 6, 8, 1, 6, 6, 6, 8), () =>
        {
            mega |= Shown("MainGame/EFF_MegaWin/Text") == Bonus.RealWinPoint.ToString("N0");
            big |= Active("MainGame/BigWin_Count");
        });
        Assert.Equal(new[] { 10, 15, 20, 25, 30 }, ticks);
        Assert.True(mega && !big);
        Assert.True(Bonus.RealWinPoint >= 20 * 150);
        Assert.Equal(new[] { 1, 6, 0 }, SHModel.inst._ReelList[0].ServerReel);
        WinLine line = SHModel.inst._WinLine[0];
        Assert.True(line.isWinLine && line.LineSymbols == 6 && line.LineCount == 5 && line.LineWin == 300 * 3);
        Assert.Equal(Bonus.RealWinPoint, Bonus.WinPointSlice.Sum());
        Assert.Equal(SHModel.inst._WinLine.Count(l => l.isWinLine), Bonus.WinPointSlice.Length);
        Assert.True(Active("BigPics/Reel1/BigPic_H6x3(Clone)"));
        Assert.True(Active("BigPics/Reel4/BigPic_WILD(Clone)"));
        Assert.All(new[] { 1, 2, 3 }, r => Assert.Equal("H6", Shown("show/Reel" + r + "/Top")));

        big = false; mega = false;
        Spin(Grid(4, 4, 4, 0, 1, 4, 4, 4, 1, 2, 4, 4, 4, 2, 3), () =>
        {
            big |= Shown("MainGame/BigWin_Count/Text") == "1,500";
            mega |= Active("MainGame/EFF_MegaWin");
        });
        Assert.True(big && !mega);
        Assert.True(Active("BigPics/Reel0/BigPic_H4x3(Clone)"));

        var wins = new List<string>();
        System.Action seen = () => { string w = Shown("PLAY/WIN/Text"); if (wins.LastOrDefault() != w) wins.Add(w); };
        big = false;
        Spin(Grid(0, 0, 0, 5, 6, 1, 2, 3, 5, 6, 2, 2, 2, 6, 5), () =>
        {
            seen();
            big |= Active("MainGame/BigWin_Count") || Active("MainGame/BonusWin_Count") || Active("MainGame/EFF_MegaWin");
        });
        Assert.False(big);
        Assert.True(States.isCarousel);
        Assert.True(Active("Lines/Line2") || Harness.Until(() => Active("Lines/Line2"), 10f));
        long win = Bonus.RealWinPoint;
        Assert.True(Harness.Until(() => { seen(); return Shown("PLAY/WIN/Text") == win.ToString("N0") && Bonus.NowPoint == Bonus.RealNowPoint; }, 30f));
        Assert.True(win > 0 && win < 8 * 150);
        Assert.True(Bonus.WinPointSlice.Length > 1);                 // the count stops at each line's figure
        Assert.Contains(Bonus.WinPointSlice[0].ToString("N0"), wins);
    }

    // The reels' ticks: reel r turns 10 + 5r ticks; bonus symbols on reels 2 and 3 add 42 to reels
    // 4 and 5; four jackpot symbols on reels 1-4 add 42 to reel 5; the strips end in the result.
    [Fact]
    public void ReelTicksAndAnticipation()
    {
        Enter("g40ticks");
        Sit(4);
        int[] ticks = Spin(Grid(9, 10, 0, 9, 2, 1, 2, 10, 3, 0, 3, 9, 9, 1, 3));
        Assert.Equal(new[] { 10, 15, 20, 67, 114 }, ticks);
        for (int r = 0; r < 5; r++)
        {
            ReelList reel = SHModel.inst._ReelList[r];
            Assert.Equal(ticks[r], reel.RandomReel.Length);
            Assert.Equal(reel.ServerReel, reel.RandomReel.Skip(ticks[r] - 3).ToArray());
        }
    }

    // After a big win, a jackpot spin shows the jackpot and its board with the server's
    // jackpot; no big-win board of the last spin's win comes first (RealWinPoint was left over).
    [Fact]
    public void JackpotAfterABigWin()
    {
        Enter("g40jp");
        Sit(6);
        Spin(Grid(4, 4, 4, 0, 1, 4, 4, 4, 1, 2, 4, 4, 4, 2, 3));
        bool jp = false, count = false, big = false;
        Spin("jp2", () =>
        {
            jp |= Active("Effs/EFF_JP");
            count |= Bonus.MyJP_WinPoint > 0 && Shown("MainGame/EFF_Count/Text") == Bonus.MyJP_WinPoint.ToString("N0");
            big |= Active("MainGame/BigWin_Count") || Active("MainGame/EFF_MegaWin");
        });
        Assert.True(jp && count && !big);
        Harness.Run(0.2f);
        Assert.Equal(Bonus.RealNowPoint.ToString("N0"), Shown("BottonBG/coinTxt"));
    }

    // The bonus pick shows its countdown (also in the next pick, after one that ran out), the
    // picked box holds the prize of the mode (8 x the total bet) and the board pays the server's.
    [Fact]
    public void BonusPickPaysEightTimesTheBet()
    {
        Enter("g40pick");
        Sit(8);
        bool countdown = false;
        Spin("pick", () => countdown |= Shown("BonusPick/Countdown") == "9");
        Assert.True(countdown);

        countdown = false;
        bool board = false;
        Tell("pick");
        Click("MainGameSpinBtn");
        Assert.True(Harness.Until(() => Shown("BonusPick/Countdown") == "9", 60f));
        Click("BonusBtn/Box1");
        Harness.Run(0.1f);
        Assert.Equal("1,200", Shown("PickBoxG/Image/Prize8x"));
        Assert.True(Harness.Until(() => { board |= Shown("MainGame/BigWin_Count/Text") == "1,200"; return State == "OnSlotStop"; }, 60f));
        Assert.True(board);
    }

    // The lucky wheel at the top bet: Play starts it in every round (it worked once), a MORE
    // stop gives a second spin, the count-up starts from 0 in every round (it started from the
    // last round's figure), the "1M" label keeps its size (it grew by half each round), and the
    // wheel's own figure (reward x multiplier x bet, Storage's tables) is the server's win; the
    // pointer shakes as the wheel turns.
    [Fact]
    public void LuckyWheelRounds()
    {
        Enter("g40wheel");
        Sit(9);
        Click("MaxBets");
        for (int round = 0; round < 2; round++)
        {
            Tell(round == 0 ? "wheelmore" : "wheelline");
            Click("MainGameSpinBtn");
            Assert.True(Harness.Until(() => State == "OnSlotShow", 60f));
            long shown = 0;
            Assert.True(Harness.Until(() => (shown = System.Math.Max(shown, Bonus.NowPoint)) > 0 && Active("LuckySpin/PlayBtn")
                && Shown("MultiplierWheel/Labels/Part0") == "MORE" && Shown("LuckySpin/RemnantTime") == "14", 90f));
            if (round == 1) // the line's win is counted into the balance, the wheel's not before it is shown
                Assert.Equal(Bonus.RealNowPoint - Bonus.MyFreeGame2_WinPoint, shown);
            Assert.Equal("1M", Shown("RewardWheel/Labels/Part0"));
            Assert.Equal(1.5f, GameObject.Find("RewardWheel/Labels/Part0").transform.localScale.x);
            Transform wheel = GameObject.Find("LuckySpin/WheelBody/RewardWheel").transform;
            float z = wheel.eulerAngles.z;
            Click("LuckySpin/PlayBtn");
            Assert.True(Harness.Until(() => wheel.eulerAngles.z != z, 1f));
            if (round == 0) // the pointer shakes as the rim's pegs pass it (SpinTrigger)
                Assert.True(Harness.Until(() => GameObject.Find("LuckySpin/WheelBody/Pointer").transform.localEulerAngles.z != 0, 5f));
            long first = -1;
            string last = null;
            bool second = false;
            Assert.True(Harness.Until(() =>
            {
                string n = Shown("LuckySpin/WinNum");
                if (n == null) return true;
                last = n;
                if (first < 0 && n != "0") first = long.Parse(n.Replace(",", ""));
                if (!second && Shown("MultiplierWheel/Labels/Part0") == "X12" && !Active("LuckySpin/BoomFX")) second = Harness.Screen.Click("SecondSpinBtn");
                return false;
            }, 120f));
            Assert.True(second || round == 1);
            Storage st = MainGameInterface.inst.WOF.GetComponent<Storage>();   // counts from 0 up to the reward wheel's figure
            Assert.InRange(first, 1, (int)st.LuckySpinRewardTable[st.ReceiveData[0]] * MainGameInterface.inst.RecWOFTotalBet);
            Assert.Equal(Bonus.MyFreeGame2_WinPoint.ToString("N0"), last);
            Assert.True(Harness.Until(() => State == "OnSlotStop", 30f));
            Assert.Equal(Bonus.RealNowPoint, Bonus.NowPoint);
        }
    }

    // Free spins replay the server's six results; the wild picture drops on reel 5, 4, 3, 2,
    // 1 and then 1 and 2; the total board pays their sum. After a round that won nothing, the next
    // spin is an ordinary one again (its reel ticks were those of a free spin: WinMode stayed 999).
    [Fact]
    public void FreeSpinsDropTheWildReelByReel()
    {
        Enter("g40free");
        Sit(10);
        var seen = new HashSet<GameObject>();
        var drops = new List<string>();
        bool total = false;
        Spin("free", () =>
        {
            for (int r = 0; r < 5; r++)
                foreach (Transform pic in MainGameInterface.inst.BigPicTarget.transform.GetChild(r))
                    if (pic.name == "BigPic_WILD(Clone)" && seen.Add(pic.gameObject)) drops.Add(States.FreeSpinTime + ":" + r);
            total |= SHModel.inst._FreeSpin.Length == 6
                && (Shown("MainGame/EFF_MegaWin/Text") ?? Shown("MainGame/BigWin_Count/Text") ?? Shown("MainGame/BonusWin_Count/Text"))
                    == SHModel.inst._FreeSpin.Sum(f => f.WinPoint).ToString("N0");
        }, 300f);
        Assert.Equal(new[] { "0:4", "1:3", "2:2", "3:1", "4:0", "5:0", "5:1" }, drops);
        Assert.True(total);
        Assert.Equal(Bonus.RealNowPoint.ToString("N0"), Shown("BottonBG/coinTxt"));

        Spin("free0", null, 300f);
        Assert.Equal(0, SHModel.inst._FreeSpin.Sum(f => f.WinPoint));
        Assert.Equal(10, Spin("lose")[0]);
    }

    // The link bonus shows the pool and follows its rises; the marquee shows the XML
    // messages in turn; a system message that comes when the marquee has run empty is shown in
    // yellow (it threw: inserted at 1 into an empty list).
    [Fact]
    public void LinkBonusMarqueeAndSystemMessage()
    {
        Enter("g40led");
        Sit(11);
        Assert.True(Harness.Until(() => Bonus.RealLinkBonus > 0 && Shown("JP/JP0/Text") == Bonus.RealLinkBonus.ToString("N0")));
        long pool = Bonus.RealLinkBonus;
        Spin("lose");
        Assert.True(Harness.Until(() => Bonus.RealLinkBonus > pool && Shown("JP/JP0/Text") == Bonus.RealLinkBonus.ToString("N0")));

        Assert.True(Harness.Until(() => Shown("LedMessageText") == "健康遊戲，請適度休息，注意遊戲時間。", 30f));
        Assert.True(Harness.Until(() => Shown("LedMessageText") == "", 10f));
        Harness.Tell("msg 恭喜玩家贏得大獎");
        Assert.True(Harness.Until(() => Shown("LedMessageText") == "恭喜玩家贏得大獎", 10f));
        Assert.Equal(Color.yellow, GameObject.Find("LedMessageText").GetComponent<Text>().color);
        Assert.False(Harness.Logged("ArgumentOutOfRangeException"));
    }

    // In the no-network mode "]" opens the main game without a table and leaving
    // goes back to the machine lobby without the server; the web buttons open their pages; the
    // sound toggle fades the sound out and in and keeps the choice; Delete runs the test hooks.
    [Fact]
    public void NoNetworkWebPagesSoundAndTestHooks()
    {
        Enter("g40nonet");
        SHServerModel.inst._NetworkType = NetworkType.NoNetwork;
        Harness.Screen.Run("key RightBracket");
        Assert.True(Harness.Until(() => State == "MainGameScene"));
        Click("MainGameDepositBtn");
        Click("MainGameRankBtn");
        Click("MainGameCompetitionBtn");
        Assert.True(Harness.Logged("[OpenURL] http://portal.example/value/value_online.php"));
        Assert.True(Harness.Logged("[OpenURL] http://portal.example/rank/rank_race.php"));
        Assert.True(Harness.Logged("[OpenURL] http://portal.example/event/event_hot.php"));

        Click("SoundToggle");
        Assert.True(Harness.Until(() => AudioListener.pause, 5f));
        Assert.False(PlatformData.instance.AudioPlayFlag);
        Click("SoundToggle");
        Assert.True(Harness.Until(() => !AudioListener.pause && AudioListener.volume > 0.5f, 5f));
        Assert.True(PlatformData.instance.AudioPlayFlag);

        Harness.Screen.Run("key Delete");
        Assert.True(Harness.Until(() => Shown("LedMessageText") == "測試跑馬燈一", 60f));

        Click("MainGameExitBtn");
        Assert.True(Harness.Until(() => Active("savemachine_vip/Keep")));
        Click("savemachine_vip/Keep");
        Assert.True(Harness.Until(() => State == "LobbyScene"));
        Assert.False(Harness.ServerSaid("g40nonet] <- 1011"));
    }
}
