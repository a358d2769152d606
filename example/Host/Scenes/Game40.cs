/*
 * Game 40's scene "SH" (root Control / View / SHNetWork, Storage, BounsPick): the objects the code
 * finds by name and tag, the components with the inspector values and arrays the code reads, the
 * prefabs it instantiates (alert panels, prize copies, boxes, big pictures), the button bindings the
 * scene holds and the animation events the code waits on. Art is text: every reel cell prints the
 * name of the symbol sprite it shows. --nonetwork 40 sets the scene's NoNetwork mode.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>Prints a cell's symbol: the sprite name of the Image on the same object.</summary>
    public sealed class SpriteText : MonoBehaviour
    {
        /// <summary>
        /// Runs every frame after Update, so it prints whatever sprite the reel code set that
        /// frame; a disabled Image or a missing sprite prints an empty string, so blank cells show
        /// no text.
        /// </summary>
        void LateUpdate()
        {
            Image i = GetComponent<Image>();
            GetComponent<Text>().text = i.enabled && i.sprite != null ? i.sprite.name : "";
        }
    }

    /// <summary>The close button of the info panel prefab: the binding its prefab holds.</summary>
    public sealed class CloseAlertButton : MonoBehaviour
    {
        /// <summary>
        /// The lambda reads Alert.inst only when clicked, so the Alert object has to exist by the
        /// first click, not by Awake.
        /// </summary>
        void Awake() { GetComponent<Button>().onClick.AddListener(() => Alert.inst.AlertOn(false)); }
    }

    public static partial class Scenes
    {
        /// <summary>
        /// Index 0 is the bottom row: reel cells and their copies are created in this order, so a
        /// row index names the same row under show, WinCells and Boxes.
        /// </summary>
        static readonly string[] RowNames = { "Bottom", "Middle", "Top", "Above" };
        /// <summary>
        /// Twelve names whose order sets the index of each symbol in showImage and otherItem;
        /// indexes 9 and 10 (JP, BONUS) get the extra prize clips.
        /// </summary>
        static readonly string[] Symbols = { "L0", "L1", "L2", "L3", "H4", "H5", "H6", "H7", "WILD", "JP", "BONUS", "?" };

        static partial void RegisterGame40()
        {
            Engine.RegisterScene("SH", BuildSH);
            // the animations the code waits on: the bonus intro ends in BounsGameOPenOver, the
            // opened pick box's state in BounsOverTrigger; a closed box hides the prizes in its
            // Image (those of the last pick too) until its Winning / Non-Winning clip shows them
            Animator.Declare("EFF_Bonus", "Entry", 2f, a => ScriptableObject.CreateInstance<BounsGameOPenOver>().OnStateMachineExit(a, 0));
            // These names match the PickBox + R/G/Y objects that BuildBonusPick makes; a box under
            // any other name would get none of these clips.
            foreach (string box in new[] { "PickBoxR", "PickBoxG", "PickBoxY" })
            {
                Animator.Declare(box, "Winning", 2.5f, a => ScriptableObject.CreateInstance<BounsOverTrigger>().OnStateExit(a, new AnimatorStateInfo(), 0));
                foreach (string state in new[] { "Entry", "Winning", "Non-Winning" })
                    Animator.Declare(box, state, 0f, a => { foreach (Transform prize in a.transform.Find("Image")) prize.gameObject.SetActive(state != "Entry"); });
            }
        }

        /// <summary>
        /// With listener true the button also gets a buttonEvent; a null label adds no Text child,
        /// and the Action is wrapped because onClick takes a UnityAction.
        /// </summary>
        static Button Btn(string name, Transform parent, string label, Action click = null, bool listener = false)
        {
            var b = Make(name, parent, typeof(Button)).GetComponent<Button>();
            if (listener) b.gameObject.AddComponent<buttonEvent>();
            if (label != null) Label("Text", b.transform, label);
            if (click != null) b.onClick.AddListener(() => click());
            return b;
        }

        /// <summary>A prefab (asset): an object with a Text label and the given components.</summary>
        static GameObject Asset(string name, string text, params Type[] components)
        {
            return Engine.BuildAsset(() =>
            {
                var go = Make(name, null, components);
                // A null text adds no Text component, which is how the bare alert panels are made.
                if (text != null) go.AddComponent<Text>().text = text;
                return go;
            });
        }

        static Sprite[] Sprites(params string[] names)
        {
            // Only the name is set; SpriteText prints this name as the cell's art.
            return Array.ConvertAll(names, n => new Sprite { name = n });
        }

        static AnimationClip[] Clips(params string[] nameLength)
        {
            // Each entry is "name:length", e.g. "Long:2" gives a clip Long of 2 s; an entry
            // without a colon throws IndexOutOfRangeException.
            return Array.ConvertAll(nameLength, s => new AnimationClip { name = s.Split(':')[0], length = float.Parse(s.Split(':')[1]) });
        }

        static void BuildSH()
        {
            // Every GetComponent call below relies on these components being on this one root.
            var root = Make("SH", null, typeof(Control), typeof(View), typeof(SHModel), typeof(SHServerModel), typeof(SHNetWork),
                typeof(Global), typeof(SeeMyBigTestButton));
            var control = root.GetComponent<Control>();
            var server = root.GetComponent<SHServerModel>();
            server._NetworkType = NetworkOf(40, server._NetworkType);
            var test = root.GetComponent<SeeMyBigTestButton>();
            test.testLedMessageText = new[] { "測試跑馬燈一", "測試跑馬燈二" };
            // The event is created before listeners are added; on Invoke it calls testEvent, then
            // testLedMessage.
            test.m_MyEvent_pressDeleteTriggers = new UnityEngine.Events.UnityEvent();
            test.m_MyEvent_pressDeleteTriggers.AddListener(test.testEvent);
            test.m_MyEvent_pressDeleteTriggers.AddListener(test.testLedMessage);
            Make("Audio", null, typeof(Audio));
            var alert = Make("Alert", null, typeof(Alert));
            Off(Make("BG", alert.transform));
            Engine.FindOnly(Make("AlertParent", alert.transform));    // Alert.isInfo looks for an embedded panel
            var inFocus = Make("InFocus");
            Label("Text", Off(Make("EFF_Bet", inFocus.transform)).transform, "");
            var sound = Make("SoundToggle", null, typeof(Toggle), typeof(MuteBtn));
            // The MuteBtn is wired to the Toggle on its own object.
            sound.GetComponent<MuteBtn>().SoundToggle = sound.GetComponent<Toggle>();

            // ---- the machine lobby: 30 tables a page (tag LobbyTable), paging, info, auto-pick, exit
            var lobby = Make("MachineLobby");
            control.LobbyObj = lobby;
            Make("UI", Make("panel", Make("Offset", lobby.transform).transform).transform);
            var tables = Make("Tables", lobby.transform);
            // The 30 slots below become children of this tagged object, named Table0 to Table29.
            tables.tag = "LobbyTable";
            for (int i = 0; i < 30; i++)
            {
                // No label and no click here; the buttonEvent component is the only handler added.
                var slot = Btn("Table" + i, tables.transform, null, null, true).transform;
                Label("NO", slot, "");
                // Hold and Occupied start hidden; Off returns the object so its Text label can be
                // added.
                Label("Time", Off(Make("Hold", slot)).transform, "");
                Label("Name", slot, "");
                Label("Text", Off(Make("Occupied", slot)).transform, "有人");
            }
            foreach (var b in new[] { "LobbyPageNextBtn:下一頁", "LobbyPageLastBtn:上一頁", "LobbyInfoBtn:說明", "LobbyAutopickBtn:自動選台", "LobbyExitBtn:離開" })
                Btn(b.Split(':')[0], lobby.transform, b.Split(':')[1], null, true);

            // ---- the main game
            var main = Make("MainGame", null, typeof(MainGameInterface));
            control.MainGameObj = main;
            var mgi = main.GetComponent<MainGameInterface>();
            Make("Offset", main.transform);
            foreach (var b in new[] { "MainGameExitBtn:離開", "MainGameDepositBtn:儲值", "MainGameRankBtn:排行", "MainGameCompetitionBtn:活動",
                "Auto:自動", "MainGameDepositPlusBtn:自動+10", "MainGameDepositMinusBtn:自動-10", "MaxBets:最大注", "MainGameBetsplusBtn:加注",
                "MainGameBetsBetsMinusBtn:減注", "MainGameSpinBtn:開始", "MainGameStopBtn:停止", "MainGameDescriptionBtn:說明" })
                Btn(b.Split(':')[0], main.transform, b.Split(':')[1], null, true);

            // reels: "show" holds the 5 columns (Game_Item walks its children), 4 cells each, bottom row first
            var show = Make("show", main.transform, typeof(Game_Item), typeof(SlotRun));
            var item = show.GetComponent<Game_Item>();
            item.targetObject = new GameObject[5];
            item.ReplicationTarget = new RectTransform[5];
            item._BoxWrap = new RectTransform[5];
            var win = Make("WinCells", main.transform);
            var boxes = Make("Boxes", main.transform);
            // Each reel index gets three parallel columns with the same names (cells under show,
            // copies under WinCells and Boxes), so targetObject, ReplicationTarget and _BoxWrap
            // share one index.
            for (int r = 0; r < 5; r++)
            {
                var col = Make("Reel" + r, show.transform);
                ((RectTransform)col.transform).anchoredPosition = new Vector2(r * 160, 0);
                item.targetObject[r] = col;
                item.ReplicationTarget[r] = (RectTransform)Make("Reel" + r, win.transform).transform;
                item._BoxWrap[r] = (RectTransform)Make("Reel" + r, boxes.transform).transform;
                for (int row = 0; row < 4; row++)
                {
                    // Cells are 150 square while columns sit 160 apart, leaving a 10-unit gap;
                    // Reel3, for example, sits at x = 480.
                    var cell = Make(RowNames[row], col.transform, typeof(Image), typeof(Text), typeof(SpriteText));
                    ((RectTransform)cell.transform).sizeDelta = new Vector2(150, 150);
                    Make(RowNames[row], item.ReplicationTarget[r]);
                    Make(RowNames[row], item._BoxWrap[r]);
                }
            }
            // The sprite at index s is named Symbols[s], so sprite index and symbol index agree.
            item.showImage = Sprites(Symbols);
            item.Question = Make("Question", main.transform, typeof(Image), typeof(Animator)).GetComponent<Image>();
            // The Question animator gets one clip, named Question, 1 s long.
            item.Question.GetComponent<Animator>().runtimeAnimatorController.animationClips = Clips("Question:1");
            item.otherItem = new Image[12];
            for (int s = 0; s < 12; s++)
            {
                // Prize prefabs follow the symbol order, e.g. s = 8 gives Win_WILD labelled ★WILD
                // in otherItem[8].
                var prize = Asset("Win_" + Symbols[s], "★" + Symbols[s], typeof(Image), typeof(Animator));
                // Only JP and BONUS prizes get the Long (2 s) and Short (0.5 s) clips; the others
                // have no clip list set.
                if (s == 9 || s == 10) prize.GetComponent<Animator>().runtimeAnimatorController.animationClips = Clips("Long:2", "Short:0.5");
                item.otherItem[s] = prize.GetComponent<Image>();
            }
            item._EffectBox = new EffectBox { Bonus = Asset("BonusBox", "[BONUS框]"), JP = Asset("JPBox", "[JP框]"), WinBox = Asset("WinBox", "[框]") };
            show.GetComponent<SlotRun>().targetSlot = item;

            var lines = Make("Lines", main.transform);
            // Lines are numbered from 1 to 50 and all start hidden.
            for (int l = 1; l <= 50; l++) Off(Label("Line" + l, lines.transform, "第" + l + "線").gameObject);
            var marquee = Make("MarqueeBackground", main.transform, typeof(Image), typeof(LedMessage));
            var led = marquee.GetComponent<LedMessage>();
            led.LedMessageText = Label("LedMessageText", marquee.transform, "");
            led.RunSpeed = 50f;

            // effects, boards, big pictures, free-spin frame
            var effs = Make("Effs", main.transform);
            mgi.Effs = effs;
            Label("Text", Off(Make("EFF_JP", effs.transform, typeof(Animator))).transform, "JACKPOT!");
            Off(Make("EFFCamera", effs.transform));
            var bonusIntro = Off(Make("EFF_Bonus", effs.transform, typeof(Animator)));
            Label("Text", Make("EFF_Bonus_Box", bonusIntro.transform).transform, "BONUS GAME");
            Make("EFF_Bonus_Text", bonusIntro.transform, typeof(Animator));
            // Each board is a hidden child of MainGame with an Animator and a Text child that
            // starts at "0".
            Func<string, GameObject> board = n => { var g = Off(Make(n, main.transform, typeof(Animator))); Label("Text", g.transform, "0"); return g; };
            mgi.BonusWin_Count = board("BonusWin_Count");
            mgi.BigWin_Count = board("BigWin_Count");
            mgi.EFF_MegaWin = board("EFF_MegaWin");
            mgi.EFF_Count = board("EFF_Count");
            // The chained assignment gives all three count-up times 2 s.
            mgi.ComeUpTime_BonusWin = mgi.ComeUpTime_BigWin = mgi.ComeUpTime_MegaWin = 2f;
            mgi.BigPicTarget = Make("BigPics", main.transform);
            // Five ReelN children under BigPics mirror the five reel columns.
            for (int r = 0; r < 5; r++) Make("Reel" + r, mgi.BigPicTarget.transform);
            mgi.BigPic = new BigPicObject[5];
            // Sizes 5 down to 2 fill BigPic[0] to BigPic[3] through 5 - size; each gets four
            // pictures for H4 to H7, e.g. size 3 and s = 2 give BigPic[2].ItemImage[2],
            // BigPic_H6x3.
            for (int size = 5; size >= 2; size--)
            {
                var pics = new GameObject[4];
                for (int s = 0; s < 4; s++) pics[s] = Asset("BigPic_H" + (s + 4) + "x" + size, "大圖 H" + (s + 4) + "×" + size, typeof(Image), typeof(MainGame_BigPicRun));
                mgi.BigPic[5 - size] = new BigPicObject { ItemImage = pics };
            }
            // The fifth entry holds a single WILD picture rather than four symbols.
            mgi.BigPic[4] = new BigPicObject { ItemImage = new[] { Asset("BigPic_WILD", "大圖 WILD", typeof(Image), typeof(MainGame_BigPicRun)) } };
            mgi.FreeSpinUI = Off(Make("FreeSpinUI", main.transform, typeof(Animator)));
            for (int f = 0; f < 5; f++) Off(Make("FireParticles" + f, Make("EFF_Fire", mgi.FreeSpinUI.transform).transform));
            mgi.FreeSpinTime = Label("FreeSpinTime", mgi.FreeSpinUI.transform, "");

            // These calls come after Effs and item.Question exist, since Game40Loops finds Effs by
            // name and adds a component to the Question image.
            BuildBonusPick(mgi, main.transform);
            BuildLuckySpin(mgi, main.transform);
            Game40Loops(main.transform, item, alert);

            // ---- the alert panels (Control.Alerts order: ConfirmBox, IDLogin, Info, KeepTable, LoginBox, TablePW)
            control.Alerts = new[]
            {
                Engine.BuildAsset(() =>
                {
                    // The two choice buttons sit 150 left and right of the centre; the close
                    // button keeps the default position.
                    var go = Make("Panel_ConfirmBox", null, typeof(Alert_ConfirmBox));
                    Label("H1", go.transform, "");
                    Label("Span", Make("P", go.transform).transform, "");
                    Btn("BTN_0", go.transform, "").transform.localPosition = new Vector3(-150, 0, 0);
                    Btn("BTN_1", go.transform, "").transform.localPosition = new Vector3(150, 0, 0);
                    Btn("BTN_CLose", go.transform, "X");
                    return go;
                }),
                Asset("Panel_IDLogin", (string)null),
                Engine.BuildAsset(() =>
                {
                    var go = Make("Panel_Info");
                    Label("Title", go.transform, "遊戲說明");
                    Label("Text", go.transform, "5輪50線：三個以上相同圖案由左至右連線得分，WILD可代替一般圖案；JP圖案開出彩金，BONUS圖案於第2~4輪同時出現開啟獎勵遊戲（八倍獎金、幸運轉盤或免費遊戲）。");
                    // CloseAlertButton adds the close listener in its own Awake, so the prefab
                    // carries that binding.
                    Btn("CloseBtn", go.transform, "關閉").gameObject.AddComponent<CloseAlertButton>();
                    return go;
                }),
                Asset("Panel_KeepTable", (string)null),
                Asset("Panel_LoginBox", (string)null),
                Engine.BuildAsset(() =>
                {
                    var go = Make("Panel_TablePW", null, typeof(Alert_TablePW));
                    Label("Title", go.transform, "請輸入機台密碼");
                    // The password field lies at Hud/Password/InputField.
                    Make("InputField", Make("Password", Make("Hud", go.transform).transform).transform, typeof(InputField));
                    Btn("ConfirmExit", go.transform, "確定");
                    Btn("CancelExit", go.transform, "取消");
                    Btn("returnGame", go.transform, "X");
                    return go;
                }),
            };
        }

        /// <summary>The three-box pick (BounsGameGift): box buttons pick, BonusBtn is also the BTNSet hidden at the last second.</summary>
        static void BuildBonusPick(MainGameInterface mgi, Transform main)
        {
            var gift = Make("BonusPick", main);
            var pick = gift.AddComponent<BounsPick>();
            mgi.BounsGameGift = gift;
            // RGYImageAnim and imgs are filled in parallel, so index i is box R, G or Y and its
            // glow.
            pick.RGYImageAnim = new RectTransform[3];
            pick.imgs = new GameObject[3];
            string[] colour = { "R", "G", "Y" };
            for (int i = 0; i < 3; i++)
            {
                var box = Make("PickBox" + colour[i], gift.transform, typeof(Animator));
                // This Image child is the parent whose children the declared box clips show and
                // hide.
                Make("Image", box.transform, typeof(Image));
                pick.RGYImageAnim[i] = (RectTransform)box.transform;
                pick.imgs[i] = Make("Glow" + i, gift.transform);
            }
            var rewards = Off(Make("Rewards", gift.transform));     // the prizes show once they are put into the boxes
            // Reward order is eight times prize, free spins, lucky wheel.
            pick.RewardObject = new[]
            {
                Label("Prize8x", rewards.transform, "").gameObject,
                Label("PrizeFreeSpin", rewards.transform, "免費遊戲").gameObject,
                Label("PrizeLuckySpin", rewards.transform, "幸運轉盤").gameObject,
            };
            // Mask sprites follow the same R, G, Y order as the boxes.
            pick.RGYMask = Sprites("MaskR", "MaskG", "MaskY");
            pick.timeNum = Label("Countdown", gift.transform, "");
            var buttons = Make("BonusBtn", gift.transform);
            pick.BTNSet = buttons;
            for (int i = 0; i < 3; i++)
            {
                // The loop variable is copied so each lambda keeps its own index; capturing i
                // itself would give every button the value 3.
                int n = i;
                // A click shows that box's item, then hides BTNSet so no second box can be picked.
                Btn("Box" + i, buttons.transform, "箱子" + colour[i], () => { pick.showBounsItem(n); pick.BTNSet.SetActive(false); });
            }
            // Built while active, then hidden until the game shows the pick.
            gift.SetActive(false);
        }

        /// <summary>The lucky wheel (WOF): reward wheel 12 parts, multiplier wheel 8, Play / second-spin buttons.</summary>
        static void BuildLuckySpin(MainGameInterface mgi, Transform main)
        {
            var wof = Make("LuckySpin", main);
            var st = wof.AddComponent<Storage>();
            mgi.WOF = wof;
            st.RemnantTimeObject = Make("RemnantTime", wof.transform, typeof(Text), typeof(Animator)).GetComponent<Text>();
            st.WOF_MainObject = Make("WheelBody", wof.transform, typeof(Animator));
            st.RunT = new GameObject[2];
            string[] wheel = { "RewardWheel", "MultiplierWheel" };
            for (int w = 0; w < 2; w++)
            {
                var go = Make(wheel[w], st.WOF_MainObject.transform, typeof(WheelOfFortune));
                var wf = go.GetComponent<WheelOfFortune>();
                // The reward wheel has 12 parts and the multiplier wheel 8; both spin for 5 s.
                wf.Aliquots = w == 0 ? 12 : 8;
                wf.runTime = 5f;
                // Each wheel gets its own Pointer under WheelBody, both 100 above the centre.
                wf.PointShake = Make("Pointer", st.WOF_MainObject.transform, typeof(Animator), typeof(SpinTrigger), typeof(Rigidbody2D));
                wf.PointShake.transform.localPosition = new Vector3(0, 100, 0);
                // The pointer's trigger collider, with the Rigidbody2D on the same object, lets
                // the pegs' colliders send it trigger events as the wheel turns.
                var pin = wf.PointShake.AddComponent<BoxCollider2D>();
                pin.isTrigger = true;
                pin.size = new Vector2(80, 20);
                wf.TextTarget = Make("Labels", go.transform);
                // Sized from Aliquots, which has to be set first.
                wf.getBounsWheelText = new Text[wf.Aliquots];
                for (int i = 0; i < wf.Aliquots; i++)
                {
                    // each part's peg on the rim: the pointer shakes as the pegs pass it (SpinTrigger)
                    wf.getBounsWheelText[i] = Label("Part" + i, wf.TextTarget.transform, "");
                    // Parts are spaced 360/Aliquots degrees apart on a radius of 100; on the
                    // 12-part wheel, part 3 is turned 90° and sits at (-100, 0).
                    wf.getBounsWheelText[i].transform.localPosition = Quaternion.Euler(0, 0, 360f * i / wf.Aliquots) * new Vector3(0, 100, 0);
                    wf.getBounsWheelText[i].gameObject.AddComponent<BoxCollider2D>().size = new Vector2(10, 10);
                }
                st.RunT[w] = go;
            }
            st.WOF_Num = Label("WinNum", wof.transform, "0");
            st.BoomFX = Off(Make("BoomFX", wof.transform));
            st.moneyBoomFX = Off(Make("MoneyBoomFX", wof.transform));
            st.flayText = new[] { Make("FlyMoney", wof.transform, typeof(Text), typeof(Animator)), Make("FlyMultiplier", wof.transform, typeof(Text), typeof(Animator)) };
            st.shakeMainCam = Make("ShakeCam", wof.transform);
            var play = Btn("PlayBtn", wof.transform, "開始");
            play.gameObject.AddComponent<buttonLuck>();
            // BTNState order is Play button, Spinning label (hidden), title, second-spin button.
            st.BTNState = new[]
            {
                play.gameObject,
                Off(Label("Spinning", wof.transform, "轉動中").gameObject),
                Label("Title", wof.transform, "幸運轉盤").gameObject,
                Btn("SecondSpinBtn", wof.transform, "再轉一次", () => st.SecBtnEve()).gameObject,
            };
            // Hidden once built, like the pick panel.
            wof.SetActive(false);
        }

        /// <summary>
        /// The game's decorative loops: the question mark pulses, light rays behind the effects turn,
        /// the alert layer is drawn above the game, and a test strip (symbol height 140) with 11 items
        /// scrolls down, wraps once and turns back up.
        /// </summary>
        static void Game40Loops(Transform main, Game_Item item, GameObject alert)
        {
            item.Question.gameObject.AddComponent<QuestionTween>();
            // FindChild needs the Effs object made in BuildSH; the rays turn at speed 4.
            Make("Rays", main.FindChild("Effs"), typeof(ROTA)).GetComponent<ROTA>().Speed = 4;
            // Order 20 draws the alert layer above the game.
            alert.AddComponent<UIDepth>().order = 20;
            var strip = Make("TestStrip", main, typeof(testMove)).GetComponent<testMove>();
            strip.ObjectPosY = (RectTransform)strip.transform;
            // The strip starts one symbol height (140) up.
            strip.ObjectPosY.anchoredPosition = new Vector2(0, 140);
            strip.addSpeed = 100;
            // Writes into testData, which must already be an array with at least one element.
            strip.testData[0] = 11;
        }
    }
}
