/*
 * Game 47 (STRIPPER), scene "MainGameScene": the machine lobby ("Lobby", 30 table slots), the
 * main game ("MainGame": SlotRun with the 5 reels, 100 pay lines, marquee), the effects and count
 * boards ("InFocus"), the alert host, the game's singletons, and the prefabs the code instantiates
 * (Control.Alerts, symbols, win and box effects, big pictures, the walking wild, the flop game).
 * --nonetwork 47 sets the inspector's NoNetwork mode.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using S = STRIPPER;

namespace Host
{
    public static partial class Scenes
    {
        static partial void RegisterStripper()
        {
            // The method group is passed rather than called, so no part of the scene exists until
            // the engine invokes BuildStripper for "MainGameScene".
            Engine.RegisterScene("MainGameScene", BuildStripper);
        }

        /// <summary>
        /// Builds a prefab through Engine.BuildAsset, and gives it a Text showing its own name when
        /// Text is among the components. For example, StripperAsset("EFF_WinLineCount",
        /// typeof(Text)) reads "EFF_WinLineCount". With no component types, the object stays bare.
        /// </summary>
        static GameObject StripperAsset(string name, params Type[] components)
        {
            return Engine.BuildAsset(() =>
            {
                var go = Make(name, null, components);
                // IndexOf compares the types exactly, so only typeof(Text) itself switches on the
                // name label.
                if (Array.IndexOf(components, typeof(Text)) >= 0) go.GetComponent<Text>().text = name;
                return go;
            });
        }

        static T Add<T>(string name, Transform parent) where T : Component
        {
            // Makes a child called name under parent that carries T and returns that component. A
            // null parent is passed for the scene's top-level objects such as Alert and Control.
            return Make(name, parent, typeof(T)).GetComponent<T>();
        }

        /// <summary>A button of the scene that reports its name to STRIPPER.Control (buttonEvent).</summary>
        static GameObject StripperBtn(string name, Transform parent)
        {
            return Make(name, parent, typeof(Button), typeof(S.buttonEvent));
        }

        /// <summary>
        /// Makes a container with n children named "0" to "n-1" and returns the container. For
        /// example, Rows("Reel2", boxes, 3) gives Reel2/0, Reel2/1 and Reel2/2.
        /// </summary>
        static Transform Rows(string name, Transform parent, int n)
        {
            var t = Make(name, parent).transform;
            for (int i = 0; i < n; i++) Make(i.ToString(), t);
            return t;
        }

        /// <summary>An effect copy with an Animator whose clips last `seconds` ("Long"/"Short" for JP and Bonus).</summary>
        static GameObject Effect(string name, float seconds)
        {
            var go = Engine.BuildAsset(() =>
            {
                var e = Make(name, null, typeof(Image), typeof(Animator));
                Add<Text>("Text", e.transform).text = name;
                return e;
            });
            // The clips are set on the object BuildAsset returned, replacing the controller's clip
            // list. Effect("WinBox", 1f) gets WinBox_Long at 1 s and WinBox_Short at 0.5 s.
            go.GetComponent<Animator>().runtimeAnimatorController.animationClips = new[]
            {
                new AnimationClip { name = name + "_Long", length = seconds },
                new AnimationClip { name = name + "_Short", length = seconds / 2 },
            };
            return go;
        }

        /// <summary>
        /// Lobby and MainGame are built and then left inactive; Control gets both as LobbyObject
        /// and GameMainObject. StripperLoops runs last because it looks up MainGame children by
        /// name and the Loading/Wrap object made earlier.
        /// </summary>
        static void BuildStripper()
        {
            // ---- the game's singletons (Control last)
            var root = Make("STRIPPER", null, typeof(S.ServerModel), typeof(S.Model), typeof(S.Global),
                typeof(S.Audio), typeof(S.Network));
            var sm = root.GetComponent<S.ServerModel>();
            sm._TableList = new SHTableList { TotalPage = 4 };   // 120 machines, 30 a page
            // One entry per reel; the entries keep their default values here.
            root.GetComponent<S.Model>()._ReelList = new S.ReelList[5];
            root.GetComponent<S.Network>()._NetworkType = NetworkOf(47, root.GetComponent<S.Network>()._NetworkType);
            var alert = Add<S.Alert>("Alert", null);
            alert.BG = Make("BG", alert.transform).transform;
            // Parent and MyInstance share the one AlertParent transform.
            alert.Parent = alert.MyInstance = Make("AlertParent", alert.transform).transform;
            Engine.FindOnly(alert.Parent.gameObject);   // isInfo tests for an "Embed_Panel_Info" child
            var dbg = Add<S.SeeMyBigTestButton>("TestButton", null);   // Delete key: "the host answers"
            // The event is created before the listener is added, since AddListener on an unset
            // field would throw.
            dbg.m_MyEvent_pressDeleteTriggers = new UnityEngine.Events.UnityEvent();
            dbg.m_MyEvent_pressDeleteTriggers.AddListener(dbg.testEvent);
            // The loading screen (Loading/Wrap/Title) is made only when NetworkOf gives NoNetwork.
            // Without it, StripperLoops finds no Loading/Wrap and adds no ring.
            if (NetworkOf(47, NetworkType.EngineerLogin) == NetworkType.NoNetwork) Add<Text>("Title", Make("Wrap", Add<S.Loading>("Loading", null).transform).transform).text = "Loading… (])";

            // ---- machine lobby
            var lobby = Make("Lobby", null);
            // Each Make returns the new object, and its transform parents the next, giving
            // Lobby/Offset/Panel/UI.
            Make("UI", Make("Panel", Make("Offset", lobby.transform).transform).transform);
            var table = Make("LobbyTable", lobby.transform);
            table.tag = "LobbyTable";
            // Slot0 to Slot29 are buttons, each with NO, Hold/Time, Name and Occupied/Text
            // children.
            for (int i = 0; i < 30; i++)
            {
                var slot = StripperBtn("Slot" + i, table.transform).transform;
                Add<Text>("NO", slot);
                Add<Text>("Time", Make("Hold", slot).transform);
                Add<Text>("Name", slot);
                Add<Text>("Text", Make("Occupied", slot).transform).text = "有人";
            }
            foreach (var n in new[] { "LobbyPageNextBtn", "LobbyPageLastBtn", "LobbyInfoBtn", "LobbyAutopickBtn", "LobbyExitBtn" })
                StripperBtn(n, lobby.transform);
            // Screen.Show, Click and Field skip objects that are not active in the hierarchy, so
            // none of the lobby can be seen or clicked until it is activated.
            lobby.SetActive(false);

            // ---- main game
            var main = Make("MainGame", null, typeof(MainGameInterface));
            var mgi = main.GetComponent<MainGameInterface>();
            var slotRun = Add<S.SlotRun>("SlotRun", main.transform);
            var panel = Make("Panel", slotRun.transform).transform;
            var item = Add<S.Game_Item>("Reels", panel);
            item.GetComponent<RectTransform>().sizeDelta = new Vector2(900, 136);   // the symbol pitch
            Make("Win_Mask", panel).SetActive(false);
            Make("Mask", slotRun.transform).SetActive(false);
            // SlotRun reaches the reels through this Game_Item on SlotRun/Panel/Reels.
            slotRun.targetSlot = item;
            var replication = Make("Prizes", slotRun.transform).transform;
            var boxes = Make("Boxes", slotRun.transform).transform;
            var bigPicTarget = Make("BigPics", slotRun.transform).transform;
            item.showImage = new Sprite[12];
            // The index is the symbol number: showImage[0] is "Symbol0" and showImage[11] is
            // "Symbol11".
            for (int s = 0; s < 12; s++) item.showImage[s] = new Sprite { name = "Symbol" + s };
            item.SymbolObject = StripperAsset("Symbol", typeof(Image));
            item.Question = Effect("Question", 1f).GetComponent<Image>();
            item.otherItem = new Image[11];
            // Win0 to Win10 each get 2 s long clips and 1 s short clips.
            for (int s = 0; s < 11; s++) item.otherItem[s] = Effect("Win" + s, 2f).GetComponent<Image>();
            item._EffectBox = new S.EffectBox { Bonus = Effect("BonusBox", 2f), JP = Effect("JPBox", 2f), WinBox = Effect("WinBox", 1f) };
            // targetObject, ReplicationTarget and _BoxWrap are not allocated here, so they must
            // already hold five entries or the indexing throws.
            for (int r = 0; r < 5; r++)
            {
                item.targetObject[r] = Make("Reel" + r, item.transform);
                // The cast needs Make to give UI objects a RectTransform, as the sizeDelta access
                // above also assumes. Prizes and Boxes each end up with Reel0 to Reel4, each
                // holding rows 0 to 2.
                item.ReplicationTarget[r] = (RectTransform)Rows("Reel" + r, replication, 3);
                item._BoxWrap[r] = (RectTransform)Rows("Reel" + r, boxes, 3);
                // BigPics gets one empty holder per reel, with no rows.
                Make("Reel" + r, bigPicTarget);
            }
            var lines = Make("Lines", main.transform);
            lines.tag = "Lines";
            for (int l = 1; l <= 100; l++) Add<Text>("Line" + l, lines.transform).text = "Line " + l;
            // Enumerating a Transform yields its direct children, so all 100 lines, Line1 to
            // Line100, start hidden.
            foreach (Transform line in lines.transform) line.gameObject.SetActive(false);
            var led = Make("Marquee", main.transform, typeof(LedMessage), typeof(Image));
            led.tag = "LedMessageText";
            led.GetComponent<LedMessage>().LedMessageText = Add<Text>("LedMessageText", led.transform);
            led.GetComponent<LedMessage>().RunSpeed = 100f;
            foreach (var n in new[] { "MainGameExitBtn", "MainGameDepositBtn", "MainGameRankBtn", "MainGameCompetitionBtn",
                "Auto", "MainGameDepositPlusBtn", "MainGameDepositMinusBtn", "MaxBets", "MainGameBetsplusBtn",
                "MainGameBetsBetsMinusBtn", "MainGameSpinBtn", "MainGameStopBtn", "MainGameDescriptionBtn" })
                StripperBtn(n, main.transform);

            mgi.BigPicTarget = bigPicTarget.gameObject;
            mgi.BigPic = new BigPicObject[5];
            for (int k = 0; k < 5; k++)   // [k].ItemImage[s]: a picture 5-k reels wide of symbol s (wild: 8)
            {
                // Nine pictures per width, s from 0 to 8. For k = 0 the names run Big5x0 to
                // Big5x8, and for k = 4 they run Big1x0 to Big1x8.
                mgi.BigPic[k] = new BigPicObject { ItemImage = new GameObject[9] };
                for (int s = 0; s < 9; s++)
                    mgi.BigPic[k].ItemImage[s] = StripperAsset("Big" + (5 - k) + "x" + s, typeof(Text), typeof(S.MainGame_BigPicRun));
            }
            mgi.FreeSpinUI = Make("FreeSpinUI", main.transform);
            mgi.FreeSpinUI.SetActive(false);
            // FreeSpinTime is assigned while its parent is hidden, so the count can be set before
            // FreeSpinUI is shown.
            mgi.FreeSpinTime = Add<Text>("FreeSpinTime", mgi.FreeSpinUI.transform);
            mgi.Effs = Make("Effs", main.transform);
            Add<Animator>("EFF_JP", mgi.Effs.transform).gameObject.SetActive(false);
            Make("EFFCamera", mgi.Effs.transform).SetActive(false);
            mgi.WildBrustObject = StripperAsset("BigWild", typeof(Text), typeof(Animator), typeof(CanvasGroup), typeof(S.MainGame_BigPicRun));
            // The flop game is a prefab of nine buttons, Card0 to Card8. Each card holds hidden
            // JP1, JP2 and JP3 faces labelled with their own names.
            mgi.JackpotGame = Engine.BuildAsset(() =>
            {
                var go = Make("FlopGame", null, typeof(S.FlopGamePrefabs));
                var flop = go.GetComponent<S.FlopGamePrefabs>();
                flop.Cards = new Button[9];
                for (int c = 0; c < 9; c++)
                {
                    flop.Cards[c] = Add<Button>("Card" + c, go.transform);
                    for (int j = 0; j < 3; j++)
                    {
                        var face = Make("JP" + (j + 1), flop.Cards[c].transform, typeof(Text));
                        face.GetComponent<Text>().text = "JP" + (j + 1);
                        face.SetActive(false);
                    }
                }
                return go;
            });
            main.SetActive(false);

            // ---- effects and count boards
            var focus = Make("InFocus", null).transform;
            var banner = Make("LinkBonusBanner", focus);
            banner.tag = "LinkBouns";
            // The banner sits 280 units above its anchor.
            banner.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 280);
            var ss = Make("EFF_SuperSpin", focus, typeof(SuperSpinTransition), typeof(CanvasGroup));
            ss.GetComponent<SuperSpinTransition>().ImageT = Make("Visual", ss.transform);
            // The first child is the Visual just made, so the transition starts with its visual
            // hidden. The same holds for EFF_WildBrust below.
            ss.transform.GetChild(0).gameObject.SetActive(false);
            var wb = Make("EFF_WildBrust", focus, typeof(WildBrustTransition), typeof(CanvasGroup));
            wb.GetComponent<WildBrustTransition>().ImageT = Make("Visual", wb.transform);
            wb.transform.GetChild(0).gameObject.SetActive(false);
            Add<Text>("Text", Make("SuperSpin", focus).transform).text = "SUPER SPIN";
            focus.FindChild("SuperSpin").gameObject.SetActive(false);
            // Four boards: Count_Jackpot, Count_BigWin, Count_MegaWin and Count_BonusWin. Each
            // plays the movie of its own name, such as "BigWin.mp4", through a hidden Movie child,
            // and the board itself starts inactive.
            foreach (var n in new[] { "Jackpot", "BigWin", "MegaWin", "BonusWin" })
            {
                var board = Make("Count_" + n, focus, typeof(Animator), typeof(StripperMovieCtrl));
                var movie = board.GetComponent<StripperMovieCtrl>();
                movie.MovieStr = new[] { n + ".mp4" };
                movie.scrMedia = Add<MediaPlayerCtrl>("Movie", board.transform);
                movie.scrMedia.gameObject.SetActive(false);
                Add<Text>("Text", board.transform);
                board.SetActive(false);
            }

            // ---- Control and its alert prefabs (Control.GetAlerts order)
            var ctrl = Add<S.Control>("Control", null);
            ctrl.LobbyObject = lobby;
            ctrl.GameMainObject = main;
            ctrl.WinLineCount = StripperAsset("EFF_WinLineCount", typeof(Text));
            // Position is meaning here: index 0 is Panel_BackSave, 1 ConfirmBox, 2 IDLogin, 3
            // Panel_Info, 4 Panel_KeepTable, 5 Panel_LoginBox, 6 Panel_NoMoney, 7 Panel_OffLine
            // and 8 Panel_TablePW.
            ctrl.Alerts = new[]
            {
                StripperAsset("Panel_BackSave"), ConfirmBox(), IdLogin(), StripperInfoPanel(), StripperAsset("Panel_KeepTable"),
                StripperAsset("Panel_LoginBox"), StripperAsset("Panel_NoMoney"), StripperAsset("Panel_OffLine"), TablePassword(),
            };
            // Must follow the MainGame build, since it finds Effs and MainGameDescriptionBtn as
            // children of main.
            StripperLoops(main.transform);
        }

        /// <summary>
        /// The game's decorative loops: light rays behind the effects turn, the description button
        /// pulses, a test strip (symbol height 140) with 11 items scrolls down, wraps once and turns
        /// back up, and the NoNetwork loading screen's ring fills.
        /// </summary>
        static void StripperLoops(Transform main)
        {
            // The rays go under Effs, next to EFF_JP and EFFCamera, at speed 4.
            Make("Rays", main.FindChild("Effs"), typeof(S.ROTA)).GetComponent<S.ROTA>().Speed = 4;
            main.FindChild("MainGameDescriptionBtn").gameObject.AddComponent<S.QuestionTween>();
            var strip = Add<S.testMove>("TestStrip", main);
            // testMove moves the strip through its own RectTransform, which starts 140 units up,
            // one symbol height.
            strip.ObjectPosY = (RectTransform)strip.transform;
            strip.ObjectPosY.anchoredPosition = new Vector2(0, 140);
            strip.addSpeed = 300;                                      // wraps while the main game is up
            // testData is not allocated here and must already have a first entry.
            strip.testData[0] = 11;
            var wrap = GameObject.Find("Loading/Wrap");
            // Loading/Wrap exists only in NoNetwork mode, so the ring is skipped otherwise.
            if (wrap == null) return;
            var ring = Make("Circle", wrap.transform, typeof(Image), typeof(S.CircularBar));
            // CircularBar fills the Image on its own object.
            ring.GetComponent<S.CircularBar>().circularSilder = ring.GetComponent<Image>();
        }

        static GameObject ConfirmBox()
        {
            return Engine.BuildAsset(() =>
            {
                var box = Add<S.Alert_ConfirmBox>("Panel_ConfirmBox", null);   // its fields are set in Awake
                var t = box.transform;
                box.H1 = Add<Text>("H1", t).transform;
                box.P = Make("P", t).transform;
                Add<Text>("Span", box.P);
                box.BTN_Close = Make("BTN_Close", t).transform;
                box.BTN_0 = Make("BTN_0", t, typeof(Button)).transform;
                box.BTN_1 = Make("BTN_1", t, typeof(Button)).transform;
                // Each of the two buttons gets a Text child, reachable as BTN_0/Text and
                // BTN_1/Text.
                foreach (var b in new[] { box.BTN_0, box.BTN_1 }) Add<Text>("Text", b);
                // CloseWindow is a separate Button named BTN_CLose, apart from the BTN_Close
                // transform above. Screen matches names ordinally, so a click must use this exact
                // spelling.
                box.CloseWindow = Add<Button>("BTN_CLose", t);
                return t.gameObject;
            });
        }

        static GameObject IdLogin()
        {
            return Engine.BuildAsset(() =>
            {
                var form = Add<S.Alert_IDLogin>("Panel_IDLogin", null);
                var t = form.transform;
                // Both fields are named "InputField", and Screen.Field takes the first match.
                // Typing into "ID/InputField" or "PW/InputField" picks one, since the path must
                // end in the whole name.
                form.ID = Add<InputField>("InputField", Make("ID", t).transform);
                form.PW = Add<InputField>("InputField", Make("PW", t).transform);
                form.DoSignup = Add<Button>("BTN_0", t);
                form.DoLogin = Add<Button>("BTN_1", t);
                return t.gameObject;
            });
        }

        /// <summary>The game description; its close button is bound in the panel (no script of the project has one).</summary>
        static GameObject StripperInfoPanel()
        {
            return Engine.BuildAsset(() =>
            {
                var t = Make("Panel_Info", null).transform;
                Add<Text>("Text", t).text = "5 輪 100 線。Wild 爆發、Super Spin、彩金翻牌遊戲。";
                // Closing only switches the alert off through the Alert singleton; no other state
                // is changed.
                Add<Button>("BTN_Close", t).onClick.AddListener(() => S.Alert.inst.AlertOn(false));
                return t.gameObject;
            });
        }

        /// <summary>Table password: the panel's own bindings keep the text in _TableList.PW and send the table request again.</summary>
        static GameObject TablePassword()
        {
            return Engine.BuildAsset(() =>
            {
                var t = Make("Panel_TablePW", null).transform;
                Add<InputField>("InputField", Make("Password", Make("Hud", t).transform).transform)
                    .onValueChanged.AddListener(pw => S.ServerModel.inst._TableList.PW = pw);
                // The table request is sent with the stored PW first, and the alert is closed
                // after it.
                Add<Button>("ConfirmExit", t).onClick.AddListener(() => { S.Network.inst.C2S_IntoBAR(); S.Alert.inst.AlertOn(false); });
                foreach (var n in new[] { "CancelExit", "returnGame" })
                    Add<Button>(n, t).onClick.AddListener(() => { S.ServerModel.inst._TableList.PW = ""; S.Alert.inst.AlertOn(false); });
                return t.gameObject;
            });
        }
    }
}
