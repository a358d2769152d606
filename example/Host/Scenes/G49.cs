/*
 * The G49 scene (game 49): the game's own objects (model, connection, control, view, alert, audio,
 * fake scene manager, debug hooks) and the three "scenes" its fake scene manager swaps in as
 * prefabs (login, lobby with 30 table tiles, main game with reels, lines, bonus panels and
 * marquee), with the inspector values, array lengths and clip events the code waits on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static partial void RegisterG49()
        {
            // Registers the builder under the scene name "G49" and declares the feature door's
            // clip. The clip's end event starts the box pick.
            Engine.RegisterScene("G49", G49Scene.Build);
            // the feature door's opening clip ends on its event openChoseAnim (the three-box pick)
            Animator.Declare("FeatureDoor", "Entry", 1f, a => a.GetComponent<G49.SPFeatureDoor>().openChoseAnim());
        }
    }

    /// <summary>The reel clip: changeSlot events while the reel's Animator runs, spinEnd once "isEnd" is set.</summary>
    public sealed class G49ReelClip : MonoBehaviour
    {
        /// <summary>
        /// With the host's 1/30 s frame and an Animator speed of 3, one frame adds 0.1 s. That
        /// reaches Step every frame, so the reel gets one event a frame.
        /// </summary>
        const float Step = 0.1f;     // one event per 0.1 s at Animator speed 1
        /// <summary>
        /// Clip time that has not yet been spent on events. It is kept between frames so that
        /// fractions of a step carry over.
        /// </summary>
        float t;

        void Update()
        {
            // Both components are looked up each frame. Reel adds the Animator and the SPColumn
            // before this component, so both exist here.
            var a = GetComponent<Animator>();
            var reel = GetComponent<G49.SPColumn>();
            // A stopped reel drops its leftover time. The next spin then starts counting from zero
            // instead of firing a stale event on its first frame.
            if (!a.enabled) { t = 0; return; }
            // Speeds below 1 count as 1. For example, a 0.05 s frame at speed 3 adds 0.15: one
            // event fires and 0.05 carries over. The enabled check is repeated on each pass, so
            // once a handler turns the Animator off, no further events fire in that frame.
            for (t += Time.deltaTime * Math.Max(1f, a.speed); a.enabled && t >= Step; t -= Step)
            {
                // Once "isEnd" is set, each remaining step calls spinEnd instead of changeSlot.
                // The reel therefore stops on the next 0.1 s boundary, not at the moment the flag
                // is set.
                if (a.GetBool("isEnd")) reel.spinEnd();
                else reel.changeSlot();
            }
        }
    }

    /// <summary>
    /// Builds the G49 scene. The persistent objects sit at the root, while the alert boxes and the
    /// three fake scenes are prefabs made through Engine.BuildAsset.
    /// </summary>
    static class G49Scene
    {
        /// <summary>
        /// Eleven symbol names. Both showImage and imageAnim are built from this one array, so a
        /// symbol's sprite and its animation asset share an index (8 is "Wild", 10 is "Feature").
        /// </summary>
        static readonly string[] Symbols = { "A", "K", "Q", "J", "Girl1", "Girl2", "Girl3", "Girl4", "Wild", "JackPot", "Feature" };

        /// <summary>
        /// Short forms of Scenes.Make, Off and GetComponent used throughout the builders below.
        /// </summary>
        static GameObject Make(string name, Transform parent = null, params Type[] c) { return Scenes.Make(name, parent, c); }
        static GameObject Off(GameObject go) { go.SetActive(false); return go; }
        static T Get<T>(GameObject go) where T : Component { return go.GetComponent<T>(); }
        /// <summary>
        /// Unlike Scenes.Label, this returns the GameObject. It can then go straight into Off or
        /// serve as a parent, and callers take its Text with Get when needed.
        /// </summary>
        static GameObject Label(string name, Transform parent, string text = "")
        {
            var go = Make(name, parent, typeof(Text));
            Get<Text>(go).text = text;
            return go;
        }
        /// <summary>
        /// With byName set, the button also gets G49.buttonEvent. The lobby and main-game buttons
        /// use that form; the alert boxes' buttons are plain Buttons.
        /// </summary>
        static GameObject Btn(string name, Transform parent, bool byName = false)
        {
            return byName ? Make(name, parent, typeof(Button), typeof(G49.buttonEvent)) : Make(name, parent, typeof(Button));
        }
        /// <summary>
        /// Builds n objects by index into an array. Callers use it for inspector arrays whose
        /// lengths the code counts on: 9 messages, 40 lines, 20 cells and 3 wild pieces.
        /// </summary>
        static GameObject[] Many(int n, Func<int, GameObject> make)
        {
            var a = new GameObject[n];
            for (int i = 0; i < n; i++) a[i] = make(i);
            return a;
        }

        public static void Build()
        {
            var model = Get<G49.SPServerModel>(Make("SPServerModel", null, typeof(G49.SPServerModel)));
            model._TableList = new G50.TableList { TotalPage = 4 };       // 120 tables, 30 a page
            // Gives each _data entry a TableListData with an empty Nickname, so the list holds no
            // null entries before any server data arrives.
            for (int i = 0; i < model._TableList._data.Length; i++) model._TableList._data[i] = new G50.TableListData { Nickname = "" };
            Make("Model", null, typeof(G49.Model));
            Make("Audio", null, typeof(AudioSource), typeof(AudioListener), typeof(G49.Audio));
            Make("SPNetwork", null, typeof(G49.SPNetwork));
            Make("View", null, typeof(G49.View));
            var alert = Make("Alert", null, typeof(G49.Alert));
            // The alert's background starts hidden, as a saved scene would keep it.
            Off(Make("BG", alert.transform));
            Engine.FindOnly(Off(Make("AlertParent", alert.transform)));    // Alert.isInfo looks for an embedded box
            // Seven boxes in this order: Info, Confirm, IntoTable, KeepTable, TablePW, LoginBox,
            // IDLogin. In IntoTable, machineTxt gets a Text through Box's suffix rule and the
            // other three children get Buttons. KeepTable, LoginBox and IDLogin are given no
            // children.
            Get<G49.Alert>(alert).MessageBoxList = new[] { InfoBox(), ConfirmBox(),
                Box("IntoTable", typeof(G49.Alert_IntoTable), "machineTxt", "closeBtn", "ConfirmExit", "CancelExit"),
                Box("KeepTable", typeof(G49.Alert_KeepTable)),
                TablePW(),
                Box("LoginBox", typeof(G49.Alert_LoginBox)), Box("IDLogin", typeof(G49.Alert_IDLogin)) };
            // The manager holds three prefab references. The Login prefab is a bare named object,
            // while Lobby and MainGame carry their full UI.
            var mgr = Get<G49.SPFakeSceneMgr>(Make("SPFakeSceneMgr", null, typeof(G49.SPFakeSceneMgr)));
            mgr.m_Login = Engine.BuildAsset(() => new GameObject("G49Login"));
            mgr.m_Lobby = Engine.BuildAsset(Lobby);
            mgr.m_MainGame = Engine.BuildAsset(MainGame);
            // GameObject.Find("Login") further down looks up this object, so it has to be created
            // before the loading ring.
            Make("Login");                                                  // the first "scene" the manager replaces
            Make("Global", null, typeof(G49.Global));
            // Two test marquee strings. The UnityEvent is created here and wired to
            // testLedMessage, so invoking it runs the marquee test with them.
            var debug = Get<G49.SeeMyBigTestButton>(Make("SeeMyBigTestButton", null, typeof(G49.SeeMyBigTestButton)));
            debug.testLedMessageText = new[] { "跑馬燈測試一", "跑馬燈測試二" };
            debug.m_MyEvent_pressDeleteTriggers = new UnityEngine.Events.UnityEvent();
            debug.m_MyEvent_pressDeleteTriggers.AddListener(debug.testLedMessage);
            Make("Control", null, typeof(G49.Control));
            alert.AddComponent<G49.UIDepth>().order = 20;                   // the alert layer above the game
            // The ring is parented to the live Login object, not to the Login prefab, so it
            // appears on the screen shown at start.
            var ring = Make("Circle", GameObject.Find("Login").transform, typeof(Image), typeof(G49.CircularBar));   // the login screen's loading ring
            // The bar fills its own Image.
            Get<G49.CircularBar>(ring).circularSilder = Get<Image>(ring);
        }

        // ---------------------------------------------------------------- alert boxes
        static GameObject Box(string name, Type component, params string[] children)
        {
            // The lambda runs inside Engine.BuildAsset, so each box is a prefab whose component
            // type is the one passed in.
            return Engine.BuildAsset(() =>
            {
                var go = new GameObject(name);
                foreach (var c in children)
                {
                    // Children whose names end in "Txt" (machineTxt) get a Text. All others
                    // (closeBtn, ConfirmExit, CancelExit) get a Button.
                    var child = go.transform.Find(c).gameObject;
                    if (c.EndsWith("Txt")) child.AddComponent<Text>();
                    else child.AddComponent<Button>();
                }
                // The box's own component goes on last, after its children already carry their
                // Text or Button.
                go.AddComponent(component);
                return go;
            });
        }

        static GameObject TablePW()
        {
            return Engine.BuildAsset(() =>
            {
                var go = new GameObject("TablePW");
                var pw = go.AddComponent<G49.Alert_TablePW>();
                // The input field sits at Hud/Password/InputField, the same nesting G50's password
                // panel builds explicitly.
                pw.PW = go.transform.Find("Hud/Password/InputField").gameObject.AddComponent<InputField>();
                // The buttons are wired by role: ConfirmExit enters the table, CancelExit cancels,
                // and returnGame closes the box.
                pw.GoTable = Get<Button>(Btn("ConfirmExit", go.transform));
                pw.CancelTable = Get<Button>(Btn("CancelExit", go.transform));
                pw.CloseBtn = Get<Button>(Btn("returnGame", go.transform));
                return go;
            });
        }

        static GameObject InfoBox()
        {
            return Engine.BuildAsset(() =>
            {
                var go = new GameObject("Panel_Info");
                var pages = Make("Page", go.transform);
                var lights = Make("PageNum", go.transform);
                // Three pages (Page1..Page3), each with a light holder (Num1..Num3) that contains
                // an "On" dot.
                for (int i = 0; i < 3; i++)
                {
                    var page = Label("Page" + (i + 1), pages.transform, "說明第 " + (i + 1) + " 頁");
                    var light = Make("Num" + (i + 1), lights.transform);
                    var on = Label("On", light.transform, "●");
                    // Only page 1 and its dot stay active, so the box opens on the first page with
                    // the first light lit.
                    if (i > 0) { Off(page); Off(on); }
                }
                // Plain Buttons with no buttonEvent; the box component is added right after them.
                foreach (var b in new[] { "CloseBtn", "RightBtn", "LeftBtn" }) Btn(b, go.transform);
                go.AddComponent<G49.Alert_Info>();
                return go;
            });
        }

        static GameObject ConfirmBox()
        {
            return Engine.BuildAsset(() =>
            {
                var go = new GameObject("ConfirmBox");
                foreach (var b in new[] { "CloseBtn", "ConfirmExit", "CancelExit" }) Btn(b, go.transform);
                var msgs = Make("Msg", go.transform);
                // The labels take the enum's names in declaration order, so MsgList[i] is named
                // after msgTxet value i.
                var names = Enum.GetNames(typeof(G49.Alert.msgTxet));
                // Nine labels, each captioned with its own enum name and hidden until shown. The
                // enum must define at least nine names for names[i] to exist.
                go.AddComponent<G49.Alert_ConfirmBox>().MsgList = Many(9, i => Off(Label(names[i], msgs.transform, names[i])));
                return go;
            });
        }

        // ---------------------------------------------------------------- lobby
        static GameObject Lobby()
        {
            var root = new GameObject("G49Lobby");
            root.transform.Find("Lobby/Offset/panel/UI");                  // the HUD's place
            var table = Make("Table", root.transform);
            // The tag lets code find the tile holder by tag rather than by path.
            table.tag = "LobbyTable";
            // Thirty tiles, one per table on a page: TotalPage 4 in Build gives 120 tables.
            for (int i = 0; i < 30; i++)
            {
                var tile = Btn("Tile" + i, table.transform, true);
                Label("NO", tile.transform);
                // Each tile has a NO label, a hidden Hold holder with a Time label, a Name label
                // and a hidden "Occupied" label.
                Label("Time", Off(Make("Hold", tile.transform)).transform);
                Label("Name", tile.transform);
                Off(Label("Occupied", tile.transform, "有人"));
            }
            // The lobby buttons carry buttonEvent, unlike the alert buttons.
            foreach (var b in new[] { "LobbyPageNextBtn", "LobbyPageLastBtn", "LobbyInfoBtn", "LobbyAutopickBtn",
                                      "LobbyExitBtn", "LobbyRaceBtn", "LobbyRankBtn", "LobbyPayBtn" })
                Btn(b, root.transform, true);
            return root;
        }

        // ---------------------------------------------------------------- main game
        static GameObject MainGame()
        {
            var root = new GameObject("G49MainGame");
            root.transform.Find("MainGame/Offset/Panel");                  // the HUD's place
            var items = Make("Game_Item", root.transform);
            var item = items.AddComponent<G49.Game_Item>();
            // The Game_Item grid has five columns, Col0..Col4, each with four Image rows. That
            // makes 20 cells, the same count as the line controller's cells.
            for (int c = 0; c < 5; c++)
            {
                var col = Make("Col" + c, items.transform);
                for (int r = 0; r < 4; r++) Make("Row" + r, col.transform, typeof(Image));
            }
            var spare = Make("Spare", root.transform);                      // inspector references Game_Item holds
            // One target, one replication target and one box wrap per column, five each, all
            // parked under Spare.
            item.targetObject = Many(5, i => Make("Target" + i, spare.transform));
            item.ReplicationTarget = new RectTransform[5];
            item._BoxWrap = new RectTransform[5];
            for (int i = 0; i < 5; i++)
            {
                item.ReplicationTarget[i] = (RectTransform)Make("Replication" + i, spare.transform).transform;
                item._BoxWrap[i] = (RectTransform)Make("BoxWrap" + i, spare.transform).transform;
            }
            // The three effect objects of the EffectBox, kept under Spare like the other
            // referenced objects.
            item._EffectBox = new G49.EffectBox { Bonus = Make("Bonus", spare.transform), JP = Make("JP", spare.transform), WinBox = Make("WinBox", spare.transform) };
            item.showImage = Array.ConvertAll(Symbols, s => new Sprite { name = s });
            item.Scatter = Engine.BuildAsset(() => new GameObject("ScatterListen"));
            // Each symbol also gets its own animation prefab, named Anim_ plus the symbol.
            item.imageAnim = Array.ConvertAll(Symbols, s => Engine.BuildAsset(() => new GameObject("Anim_" + s)));

            var slot = Make("Slot", root.transform);
            var ui = slot.AddComponent<G49.SPMainGameUI>();
            var game = slot.AddComponent<G49.SPMainGame>();
            var define = Make("Define", slot.transform, typeof(G49.SPGameDefine)).GetComponent<G49.SPGameDefine>();
            // WildColumnCount 3 matches the three wild images, three wild animations and three
            // column effects made below.
            define.StartColumnSpeed = 3; define.MaxColumnSpeed = 3; define.WildColumnCount = 3;
            // One entry per reel, five for the five reels of m_ColumnAnim.
            define.ColumnSpintCount = new[] { 3, 4, 5, 6, 7 };
            game.define = define;
            var reels = Make("Reels", slot.transform);
            game.m_ColumnAnim = new G49.SPColumn[5];
            // Reel numbers start at 1 while m_ColumnAnim starts at 0, so m_ColumnAnim[2] is Reel3.
            for (int i = 0; i < 5; i++) game.m_ColumnAnim[i] = Reel(i + 1, reels.transform);
            game.lineCtrl = LineCtrl(slot.transform);
            game.bonusGame = Bonus(slot.transform);
            var wild = Make("WildEffect", slot.transform).AddComponent<G49.SPWildEffect>();
            wild.m_wildImage = Many(3, i => Off(Make("WildImage" + i, wild.transform)));
            wild.m_wildAnim = Many(3, i => Off(Make("WildAnim" + i, wild.transform)));
            wild.m_effect = Make("ColumnEffect", wild.transform).AddComponent<G49.SPWildColumnEffect>();
            // The three column effects are named for reels 3, 4 and 2, in that order. Each is
            // captioned "WILD" and starts hidden.
            wild.m_effect.m_columnEffect = Many(3, i => Off(Label("WildReel" + new[] { 3, 4, 2 }[i], wild.m_effect.transform, "WILD")));

            Transform u = slot.transform;
            // Most UI pieces start hidden. rainbowParticle, WildObject and runText are the ones
            // left active.
            ui.freeSpinJackPot = Off(Make("freeSpinJackPot", u));
            ui.listenEffect = Off(Label("listenEffect", u, "聽牌"));
            ui.rainbowParticle = Make("rainbowParticle", u);
            ui.maskPanel = Off(Make("maskPanel", u));
            ui.freeSpinBG = Off(Make("freeSpinBG", u));
            ui.freeSpinBtn = Off(Make("freeSpinBtn", u));
            // The free-spin button holds two Text children, text1 and text2.
            Label("text1", ui.freeSpinBtn.transform); Label("text2", ui.freeSpinBtn.transform);
            ui.LineRedPoint = Off(Make("LineRedPoint", u));
            ui.LineEffect = Off(Make("LineEffect", u));
            ui.WildBomb = Off(Label("WildBomb", u, "WILD BOMB"));
            ui.WildObject = Make("WildObject", u);
            ui.runText = (RectTransform)Make("runText", u).transform;
            ui.EFF_Bet = Off(Make("EFF_Bet", u));
            Label("Text", ui.EFF_Bet.transform);
            // Index 0 is BigWin, 1 is MegaWin and 2 is JackPotWin. Each panel starts hidden and
            // holds a movie whose MovieStr lists "bigwin.mp4" seven times, plus a moneyTxt label.
            ui.VIP_SpecialWin = Many(3, i =>
            {
                var win = Off(Make(new[] { "BigWin", "MegaWin", "JackPotWin" }[i], u));
                Make("movie", win.transform).AddComponent<G49.GameMovie>().MovieStr = Array.ConvertAll(new int[7], k => "bigwin.mp4");
                Label("moneyTxt", win.transform.Find("WinMoney"));
                return win;
            });

            var marquee = Make("MarqueeBackground", root.transform, typeof(Image));
            // The tag lets the code locate the marquee by tag.
            marquee.tag = "LedMessageText";
            var led = marquee.AddComponent<G49.LedMessage>();
            led.LedMessageText = Get<Text>(Label("LedMessageText", marquee.transform));
            led.RunSpeed = 100;                                             // drops in 0.5 s, holds 3 s, leaves in 0.5 s
            foreach (var b in new[] { "MainGameExitBtn", "MainGameDepositBtn", "MainGameRankBtn", "MainGameCompetitionBtn", "Auto",
                                      "MainGameDepositPlusBtn", "MainGameDepositMinusBtn", "MaxBets", "MainGameBetsplusBtn",
                                      "MainGameBetsBetsMinusBtn", "MainGameSpinBtn", "MainGameStopBtn", "MainGameDescriptionBtn" })
                Btn(b, root.transform, true);
            // The mute toggle's MuteBtn points SoundToggle at the Toggle on the same object.
            var mute = Make("MuteBtn", root.transform, typeof(Toggle));
            mute.AddComponent<G49.MuteBtn>().SoundToggle = Get<Toggle>(mute);
            // This must run after the reels exist, because Loops reads m_ColumnAnim[2].
            Loops(root.transform, ui, game);
            return root;
        }

        /// <summary>
        /// The main game's decorative loops: the rainbow turns, the description button pulses, a test
        /// strip (symbol height 140) with 11 items scrolls down, wraps once and turns back up, and a
        /// pointer at reel 3's second row shakes as the reel's symbols pass it (SpinTrigger).
        /// </summary>
        static void Loops(Transform root, G49.SPMainGameUI ui, G49.SPMainGame game)
        {
            // The rainbow's ROTA turns at Speed 3.
            ui.rainbowParticle.AddComponent<G49.ROTA>().Speed = 3;
            root.Find("MainGameDescriptionBtn").gameObject.AddComponent<G49.QuestionTween>();
            var strip = Make("TestStrip", root, typeof(G49.testMove)).GetComponent<G49.testMove>();
            strip.ObjectPosY = (RectTransform)strip.transform;
            // The strip starts one symbol height (140) up, moves at addSpeed 100, and testData[0]
            // sets its item count to 11.
            strip.ObjectPosY.anchoredPosition = new Vector2(0, 140);
            strip.addSpeed = 100;
            strip.testData[0] = 11;
            G49.SPColumn reel = game.m_ColumnAnim[2];
            // Each of reel 3's five slots gets a 100 x 100 collider so it can touch the pointer.
            foreach (var slot in reel.slotComps) slot.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
            // The pointer is a child of Reels, the reel's parent, not of the reel, so it stays put
            // while the reel's slots move past. Unity reports 2D trigger contacts only when one of
            // the pair has a Rigidbody2D, which is why it has one.
            var pointer = Make("Pointer", reel.transform.parent, typeof(Rigidbody2D), typeof(G49.SpinTrigger));
            pointer.transform.localPosition = new Vector3(0, -60, 0);           // the second row of the stopped reel (-175 + 115)
            // A small 10 x 10 trigger pin; contacts with the slots' colliders fire SpinTrigger.
            var pin = pointer.AddComponent<BoxCollider2D>();
            pin.isTrigger = true;
            pin.size = new Vector2(10, 10);
        }

        static G49.SPColumn Reel(int column, Transform parent)
        {
            var go = Make("Reel" + column, parent, typeof(Animator));
            Get<Animator>(go).enabled = false;                              // the code enables it per spin
            // SPColumn is added after the Animator, and column gets the 1-based reel number.
            var reel = go.AddComponent<G49.SPColumn>();
            reel.column = column;
            // Each reel has five slots. Slot, slotComps and bigImages all use the same index, and
            // each slot also has a "Big" image child.
            reel.Slot = new Image[5]; reel.slotComps = new RectTransform[5]; reel.bigImages = new Image[5];
            for (int k = 0; k < 5; k++)
            {
                var s = Make("Slot" + k, go.transform, typeof(Image));
                reel.Slot[k] = Get<Image>(s);
                reel.slotComps[k] = (RectTransform)s.transform;
                reel.bigImages[k] = Get<Image>(Make("Big", s.transform, typeof(Image)));
            }
            // Added last, so its Update finds both the Animator and the SPColumn on this object.
            go.AddComponent<G49ReelClip>();
            return reel;
        }

        static G49.SPLineCtrl LineCtrl(Transform parent)
        {
            var lines = Make("Lines", parent).AddComponent<G49.SPLineCtrl>();
            // Forty hidden lines, each with an Image and an Animator.
            lines.m_lines = Many(40, i => Off(Make("Line" + i, lines.transform, typeof(Image), typeof(Animator))));
            // Twenty cells: five reels by four rows, matching Game_Item's grid.
            lines.m_slots = Many(20, i => Make("Cell" + i, lines.transform));
            var money = Off(Make("WinMoney", lines.transform));
            // WinMoney starts hidden. Its SPWinLinCount writes to the Text child made on the next
            // line.
            lines.m_winMoneyEffect = money.AddComponent<G49.SPWinLinCount>();
            lines.m_winMoneyEffect.moneyText = Get<Text>(Label("Text", money.transform));
            lines.m_lightPoint = Make("LightPoint", lines.transform);
            return lines;
        }

        static G49.SPBonusGame Bonus(Transform parent)
        {
            var bonus = Make("Bonus", parent).AddComponent<G49.SPBonusGame>();
            Transform b = bonus.transform;
            // The name "FeatureDoor" matches the clip declared in RegisterG49, so the end of its
            // Entry clip calls openChoseAnim on this SPFeatureDoor.
            bonus.featureDoorAnim = Off(Make("FeatureDoor", b, typeof(Animator))).AddComponent<G49.SPFeatureDoor>();

            var chose = Off(Make("BoxPick", b));
            var pick = bonus.choseAnim = chose.AddComponent<G49.SPBonusChose>();
            pick.pickAbox = Label("pickAbox", chose.transform, "選一個寶箱");
            // Box i adds its entry at index i to boxList, boxAnimList, hoieList and openEffect
            // alike, so one index names the same box in all four lists.
            for (int i = 0; i < 3; i++)
            {
                var box = Make("Box" + i, chose.transform, typeof(Button), typeof(Animator));
                pick.boxList.Add(Get<Button>(box));
                pick.boxAnimList.Add(Get<Animator>(box));
                var hoie = Make("Prize" + i, chose.transform);
                var text = Make("text", hoie.transform);
                // Each prize holder gets three hidden prize captions, each with a Glow child, plus
                // a hidden "youhavewon" label.
                foreach (var prize in new[] { "即時獎金", "免費旋轉", "翻牌遊戲" })
                    Make("Glow", Off(Label(prize, text.transform, prize)).transform);
                Off(Label("youhavewon", hoie.transform, "你贏得"));
                pick.hoieList.Add(hoie);
                pick.openEffect.Add(Off(Make("OpenEffect" + i, chose.transform)));
            }
            // The pick's own calculate8X child is separate from the bonus's Calculate8X panel made
            // below.
            pick.calculate8X = Make("calculate8X", chose.transform);

            var calc = Off(Make("Calculate8X", b));
            bonus.calculate8X = calc.AddComponent<G49.SPCalculate8X>();
            var win = Label("Win", calc.transform, "0");
            // winText and winObj refer to the same label, which starts at "0".
            bonus.calculate8X.winText = Get<Text>(win);
            bonus.calculate8X.winObj = win;

            var cards = Off(Make("CardPick", b));
            bonus.fretureGame = cards.AddComponent<G49.SPFretureGame>();
            // Eight cards, Button_01..Button_08, under "card". Each has a hidden chose, a hidden
            // Bonus_EFX and an Image.
            for (int i = 1; i <= 8; i++)
            {
                var card = Make("Button_0" + i, cards.transform.Find("card"), typeof(Image), typeof(Button));
                Off(Make("chose", card.transform)); Off(Make("Bonus_EFX", card.transform)); Make("Image", card.transform, typeof(Image));
            }
            foreach (var t in new[] { "Text_bet", "Text_multiplier", "Text_score" }) Label(t, cards.transform);
            var total = Off(Make("calculate", cards.transform));
            // The hidden totals panel holds the multiplier, bet and win labels and is assigned to
            // calculate.
            foreach (var t in new[] { "Total_Multiplier", "Total_Bet", "Total_win" }) Label(t, total.transform);
            var f = bonus.fretureGame;
            f.calculate = total;
            f.clickImg = new Sprite { name = "cardOpen" }; f.initImg = new Sprite { name = "cardBack" }; f.end = new Sprite { name = "END" };
            f.openImgList = Array.ConvertAll(new[] { "+2", "+3", "+5", "+10", "x+1", "x+2", "x+3" }, s => new Sprite { name = s });
            // closeImgList is built from openImgList, so the closed sprite at index i matches the
            // open one ("closed +2" for "+2").
            f.closeImgList = Array.ConvertAll(f.openImgList, s => new Sprite { name = "closed " + s.name });
            f.numberLigth = Make("numberLigth", cards.transform);
            f.multiPlierLigth = Make("multiPlierLigth", cards.transform);
            f.scoreLight = Make("scoreLight", cards.transform);

            bonus.freeSpin = Make("FreeSpin", b).AddComponent<G49.SPFreeSpin>();
            // The bonus and free-spin words, the door and the countdown all start hidden; the
            // countdown's Text sits inside it.
            bonus.bonusWord = Off(Label("bonusWord", b, "BONUS"));
            bonus.freeWord = Off(Label("freeWord", b, "FREE SPIN"));
            bonus.doorAnim = Off(Make("doorAnim", b));
            bonus.countDown = Off(Make("countDown", b));
            bonus.countDownTxt = Get<Text>(Label("countDownTxt", bonus.countDown.transform));
            return bonus;
        }
    }
}
