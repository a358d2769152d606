/*
 * Game 50 (scene "G50"): the game's persistent objects (models, network, control, alert, audio,
 * fake-scene manager), the fake scenes it swaps in (Login, Lobby, MainGame prefabs), the alert
 * panels, the 8 bear prefabs and the 5 line connectors. The bears' Boom clips end with the clip
 * event bearBomb, which the cascade waits on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    using G50;

    public static partial class Scenes
    {
        /// <summary>
        /// Indices 0..4 are the five colours, 5 is Wild, 6 is Bonus and 7 is Color. G50Sprites, the
        /// pay-table labels and Bear read names by these indices.
        /// </summary>
        static readonly string[] BearNames = { "Pink", "Green", "Blue", "Orange", "Purple", "Wild", "Bonus", "Color" };
        /// <summary>The pay table (x total bet) for a line of colour c, length 3..6: c * 4 + length - 3.</summary>
        static readonly float[] G50Odds = { 0.2f, 0.5f, 1.5f, 5, 0.3f, 0.8f, 2, 6, 0.5f, 1, 3, 8, 0.8f, 1.5f, 4, 10, 1, 2, 5, 15 };
        /// <summary>
        /// Holds each Animator whose bearBomb has already fired. HashSet.Add returns false for one
        /// already present, so a bear that sits in two lines bursts once. RegisterG50 clears it.
        /// </summary>
        static readonly HashSet<Animator> bombed = new HashSet<Animator>();

        static partial void RegisterG50()
        {
            // Registers the builder under the scene name "G50", the name the game's scene is
            // loaded by.
            Engine.RegisterScene("G50", BuildG50);
            // The Boom clips (line burst, or a bear aged past level 3) end with bearBomb; a trigger set
            // twice on one bear (a cell in two lines) plays its clip once.
            bombed.Clear();
            // The same callback serves Boom1, Boom2 and Boom3.
            foreach (var boom in new[] { "Boom1", "Boom2", "Boom3" })
                Animator.Declare(null, boom, 1f, a =>
                {
                    var ev = a.GetComponent<G50BearAnimEvent>();
                    // Skipped when the object has no G50BearAnimEvent, when its Animator is
                    // disabled (as the type 7 bear is until openAnimator), or when it is already
                    // in bombed.
                    if (ev != null && a.enabled && bombed.Add(a)) ev.bearBomb();
                });
            // The bonus banner's Entry clip lasts 3 s and then calls closeSelf on the banner's
            // G50BearAnimEvent.
            Animator.Declare("BonusGameAnim", "Entry", 3f, a => a.GetComponent<G50BearAnimEvent>().closeSelf());
        }

        /// <summary>
        /// With gameEvent set, the button also gets buttonEvent.
        /// </summary>
        static GameObject G50Btn(string name, Transform parent, bool gameEvent = false)
        {
            var b = Make(name, parent, typeof(Button));
            if (gameEvent) b.AddComponent<buttonEvent>();
            return b;
        }


        static void BuildG50()
        {
            var model = Make("G50ServerModel", null, typeof(G50ServerModel)).GetComponent<G50ServerModel>();
            model._TableList = new TableList { TotalPage = 3 };           // 90 tables, 30 a page (inspector value)
            var m = Make("Model", null, typeof(Model)).GetComponent<Model>();
            // Seeds BetString with BetStringA before any bet changes it.
            m.BetString = m.BetStringA;                                     // the bet button's tooltip (inspector value)
            Make("View", null, typeof(View));
            Make("Audio", null, typeof(AudioSource), typeof(AudioListener), typeof(G50.Audio));

            var alert = Make("Alert", null, typeof(Alert)).GetComponent<Alert>();
            Off(Make("BG", alert.transform));
            Off(Make("AlertParent", alert.transform));
            // Added after the alert's children exist.
            alert.gameObject.AddComponent<G50.UIDepth>().order = 20;             // the alert layer above the game
            // Seven panels. KeepTable, LoginBox and IDLogin are bare named objects.
            alert.MessageBoxList = new[] { InfoPanel(), ConfirmPanel(), IntoTablePanel(), G50Asset("Panel_KeepTable"), PwPanel(), G50Asset("Panel_LoginBox"), G50Asset("Panel_IDLogin") };

            Make("G50Network", null, typeof(G50Network));
            Make("Global", null, typeof(Global));
            var mgr = Make("G50FakeSceneMgr", null, typeof(G50FakeSceneMgr)).GetComponent<G50FakeSceneMgr>();
            // G50Login runs twice: once inside the asset, for the prefab, and once directly,
            // giving the scene the live Login object the manager replaces first.
            mgr.m_Login = Engine.BuildAsset(() => G50Login());
            mgr.m_Lobby = Engine.BuildAsset(G50Lobby);
            mgr.m_MainGame = Engine.BuildAsset(G50MainGame);
            G50Login();
            Make("Control", null, typeof(Control));
        }

        static GameObject G50Asset(string name) { return Engine.BuildAsset(() => Make(name)); }

        static GameObject G50Login()
        {
            var login = Make("Login");
            Label("Text", login.transform, "G50 Loading...");
            return login;
        }

        // ---- alert panels (Alert.MessageBoxList in msgTyp order) ----------------------------------

        static GameObject InfoPanel()
        {
            return Engine.BuildAsset(() =>
            {
                var p = Make("Panel_Info", null, typeof(Alert_Info));
                var pages = Make("Page", p.transform);
                var nums = Make("PageNum", p.transform);
                // Four pages, each paired with a button named "1".."4" that holds a Light. Only
                // page 1 and light 1 start active.
                for (int i = 1; i <= 4; i++)
                {
                    var page = Label("Page" + i, pages.transform, "G50 rules page " + i + "/4");
                    page.gameObject.SetActive(i == 1);
                    var light = Make("Light", G50Btn(i.ToString(), nums.transform).transform);
                    light.SetActive(i == 1);
                }
                foreach (var b in new[] { "CloseBtn", "RightBtn", "LeftBtn" }) G50Btn(b, p.transform);
                return p;
            });
        }

        static GameObject ConfirmPanel()
        {
            return Engine.BuildAsset(() =>
            {
                var p = Make("Panel_ConfirmBox", null, typeof(Alert_ConfirmBox));
                // Ten captions. Index 0 has an empty caption.
                string[] msgs = { "", "帳號或密碼錯誤", "此桌已滿", "此桌有人遊戲中", "此桌保留中", "連線中斷", "金幣不足",
                    "確定離開遊戲?", "遊戲進行中，無法離開", "遊戲進行中，無法儲值" };
                var list = new GameObject[msgs.Length];
                for (int i = 0; i < msgs.Length; i++)
                    list[i] = Off(Label(((Alert.msgTxet)i).ToString(), p.transform, msgs[i]).gameObject);
                p.GetComponent<Alert_ConfirmBox>().MsgList = list;
                foreach (var b in new[] { "CloseBtn", "ConfirmExit", "CancelExit" }) G50Btn(b, p.transform);
                return p;
            });
        }

        static GameObject IntoTablePanel()
        {
            return Engine.BuildAsset(() =>
            {
                var p = Make("Panel_IntoTable", null, typeof(Alert_IntoTable));
                Label("Text", p.transform, "您保留的機台:");
                Label("machineTxt", p.transform);
                foreach (var b in new[] { "closeBtn", "ConfirmExit", "CancelExit" }) G50Btn(b, p.transform);
                return p;
            });
        }

        static GameObject PwPanel()
        {
            return Engine.BuildAsset(() =>
            {
                var p = Make("Panel_TablePw", null, typeof(Alert_TablePW));
                var pw = p.GetComponent<Alert_TablePW>();
                // The nesting Hud/Password/InputField is built step by step, one Make per level.
                pw.PW = Make("InputField", Make("Password", Make("Hud", p.transform).transform).transform, typeof(InputField)).GetComponent<InputField>();
                pw.GoTable = G50Btn("ConfirmExit", p.transform).GetComponent<Button>();
                pw.CancelTable = G50Btn("CancelExit", p.transform).GetComponent<Button>();
                pw.CloseBtn = G50Btn("returnGame", p.transform).GetComponent<Button>();
                return p;
            });
        }

        // ---- lobby ------------------------------------------------------------------------------

        static Sprite[] G50Sprites(int n)
        {
            // n can be at most 8, the length of BearNames. The lobby asks for the five colours and
            // the main game for all eight.
            var s = new Sprite[n];
            for (int i = 0; i < n; i++) s[i] = new Sprite { name = BearNames[i] };
            return s;
        }

        static GameObject G50Lobby()
        {
            var root = Make("G50Lobby", null, typeof(G50LobbyUI));
            var ui = root.GetComponent<G50LobbyUI>();
            // Builds the nesting Lobby/Offset/Panel/UI under the root.
            Make("UI", Make("Panel", Make("Offset", Make("Lobby", root.transform).transform).transform).transform);
            var table = Make("Table", root.transform);
            table.tag = "LobbyTable";
            // Thirty rows, one per table on a page: TotalPage 3 gives 90 tables.
            for (int i = 0; i < 30; i++)
            {
                var row = G50Btn("LobbyMachine" + i, table.transform, true);
                Label("NO", row.transform);
                Label("Time", Off(Make("Hold", row.transform)).transform);
                Label("Name", row.transform);
                // Each row has NO, a hidden Hold with a Time label, Name, and a hidden Occupied
                // Image with its own caption.
                Label("Text", Off(Make("Occupied", row.transform, typeof(Image))).transform, "佔用");
            }
            ui.PageTxt = Label("PageTxt", root.transform);
            ui.bearImgList = G50Sprites(5);
            foreach (var b in new[] { "LobbyPageNextBtn", "LobbyPageLastBtn", "LobbyInfoBtn", "LobbyAutopickBtn", "LobbyExitBtn",
                "LobbyRaceBtn", "LobbyRankBtn", "LobbyPayBtn" })
                G50Btn(b, root.transform, true);
            return root;
        }

        // ---- main game --------------------------------------------------------------------------

        static GameObject G50MainGame()
        {
            // The game, its UI and its define share the root object, so GetComponent on the root
            // finds each one.
            var root = Make("G50MainGame", null, typeof(G50MainGame), typeof(G50MainGameUI), typeof(G50MainGameDefine));
            var game = root.GetComponent<G50MainGame>();
            var ui = game.mainGameUI = root.GetComponent<G50MainGameUI>();
            game.mainGameDefine = root.GetComponent<G50MainGameDefine>();
            // The game gets its own copy, so changes to its OddsTable leave G50Odds as it is for
            // later builds.
            game.mainGameDefine.OddsTable = (float[])G50Odds.Clone();
            var main = Make("MainGame", root.transform).transform;
            Make("Offset", main);

            var board = Make("Board", main).transform;
            ui.NormalFrame = Make("NormalFrame", board);
            ui.SpecialFrame = Off(Label("SpecialFrame", board, "WIN").gameObject);
            // Two separate 36-cell boards, one for the normal game and one for the bonus.
            ui.slotList = Slots("Slots", board);
            ui.BonusSlotList = Slots("BonusSlots", board);
            ui.LineContainer = Make("LineContainer", board);
            ui.BearMask = Off(Make("BearMask", board));

            var pay = Make("PayTable", main).transform;
            ui.OddsTableText = new Text[20];
            // i / 4 picks the colour and i % 4 + 3 the line length, the same layout as G50Odds.
            // For example, i = 10 gives "Bluex5", whose odds G50Odds[10] are 3.
            for (int i = 0; i < 20; i++) ui.OddsTableText[i] = Label(BearNames[i / 4] + "x" + (i % 4 + 3), pay);
            ui.JackPotText = Label("JackPotText", main);
            ui.LastBonusText = Label("LastBonusText", main);
            var history = Make("History", main).transform;
            ui.HistoryTextList = new Text[7];
            // Seven history labels, H0..H6.
            for (int i = 0; i < 7; i++) ui.HistoryTextList[i] = Label("H" + i, history);

            ui.BonusGameAnim = Off(Label("BonusGameAnim", main, "BONUS GAME").gameObject);
            ui.BonusGameAnim.AddComponent<Animator>();
            // This is the object the BonusGameAnim declaration in RegisterG50 times.
            ui.BonusGameAnim.AddComponent<G50BearAnimEvent>();                  // its clip ends with closeSelf
            var combo = Off(Make("NormalCombo", main, typeof(Animator)));
            Label("BoomNum", combo.transform);
            ui.NormalCombo = combo;
            var bonusJp = Off(Make("BonusGameJackPot", main));
            var hudBears = Make("HUD_JPBear", bonusJp.transform).transform;
            // The jackpot HUD holds five bear images, JP0..JP4, each with a hidden Effect.
            for (int i = 0; i < 5; i++) Off(Make("Effect", Make("JP" + i, hudBears, typeof(Image)).transform));
            ui.BonusGameJackPot = bonusJp;
            ui.NormalJackPot = Make("NormalJackPot", main);
            ui.JackPotDraw = Off(Label("JackPotDraw", bonusJp.transform, "JACKPOT DRAW").gameObject);
            ui.JackPotWinAnim = Banner("JackPotWinAnim", main);
            ui.BigWinAnim = Banner("BigWinAnim", main);
            ui.MegaWinAnim = Banner("MegaWinAnim", main);
            ui.GameOver = Off(Label("GameOver", main, "GAME OVER").gameObject);
            // A hidden Text that also carries the win-count component.
            ui.WinMoneyTextAnim = Off(Make("WinMoneyTextAnim", main, typeof(Text), typeof(G50WinLineCount))).GetComponent<G50WinLineCount>();
            ui.Tooltip = Off(Make("Tooltip", main));
            Label("Text", ui.Tooltip.transform);
            ui.BearImageList = G50Sprites(8);
            ui.BearItemList = new GameObject[8];
            // One bear prefab per type, indexed by type 0..7.
            for (int t = 0; t < 8; t++) ui.BearItemList[t] = Engine.BuildAsset(() => Bear(t));
            ui.LineList = new GameObject[5];
            string[] lines = { "-", "|", "\\", "/", "o" };
            // Five line connectors, each named and captioned with its symbol.
            for (int i = 0; i < 5; i++) ui.LineList[i] = Engine.BuildAsset(() => Label("Line" + lines[i], null, lines[i]).gameObject);

            var marquee = Make("MarqueeBackground", main, typeof(Image), typeof(LedMessage));
            marquee.tag = "LedMessageText";
            var led = marquee.GetComponent<LedMessage>();
            led.LedMessageText = Label("LedMessageText", marquee.transform);
            led.RunSpeed = 100;                                                 // slides 50 units in half a second
            var mute = G50Btn("MuteBtn", main).AddComponent<MuteBtn>();
            // Two labels, one for sound on and one for sound off.
            mute.audioOn = Label("audioOn", mute.transform, "音效開").gameObject;
            mute.audioOff = Label("audioOff", mute.transform, "音效關").gameObject;

            var buttons = Make("Buttons", main).transform;
            foreach (var b in new[] { "MainGameExitBtn", "MainGameDepositBtn", "MainGameRankBtn", "MainGameCompetitionBtn", "Auto",
                "MainGameBetsplusBtn", "MainGameBetsBetsMinusBtn", "MainGameSpinBtn", "MainGameStopBtn", "MainGameDescriptionBtn" })
                G50Btn(b, buttons, true);
            // The deposit plus and minus buttons get buttonEvent type 1. The other buttons keep
            // the default type.
            foreach (var b in new[] { "MainGameDepositPlusBtn", "MainGameDepositMinusBtn" })
                G50Btn(b, buttons, true).GetComponent<buttonEvent>().type = 1;
            return root;
        }

        /// <summary>The 6 x 6 cells (pos = row * 6 + col), placed on a grid.</summary>
        static GameObject[] Slots(string name, Transform parent)
        {
            var holder = Make(name, parent).transform;
            var slots = new GameObject[36];
            for (int p = 0; p < 36; p++)
            {
                // Cells are 110 apart around the centre. p = 0 sits top-left at (-275, 275), p = 7
                // (row 1, column 1) at (-165, 165), and p = 35 bottom-right at (275, -275).
                slots[p] = Make("Slot" + p, holder);
                ((RectTransform)slots[p].transform).anchoredPosition = new Vector2(p % 6 * 110 - 275, 275 - p / 6 * 110);
            }
            return slots;
        }

        static GameObject Banner(string name, Transform parent)
        {
            // Each banner starts hidden and holds a single Text child.
            var b = Off(Make(name, parent));
            Label("Text", b.transform);
            return b;
        }

        static GameObject Bear(int type)
        {
            var bear = Make("Bear" + type, null, typeof(Text), typeof(Animator), typeof(G50BearAnimEvent));
            bear.GetComponent<Text>().text = BearNames[type];
            // Type 6, the Bonus bear, gets a Bonus_Box child.
            if (type == 6) Make("Bonus_Box", bear.transform);
            // Type 7, the Color bear, starts with its Animator off, so the Boom callbacks skip it
            // until it is enabled.
            if (type == 7) bear.GetComponent<Animator>().enabled = false;   // switched on by openAnimator
            return bear;
        }
    }
}
