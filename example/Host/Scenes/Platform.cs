/*
 * The platform's scenes: "Login" (the persistent platform objects and the login form) and
 * "Lobby" (the lobby, its views and one game tile per game of the gamedata table), and the prefabs
 * of the shared and lobby bundles (PlayerUI with the chat line, savemachine_msg, evaluate_msg,
 * level_up, nickname, Leaderboard). Objects the code finds with FindChild are made on demand by the
 * stand-in; built here are those that must start hidden, carry a component or a label, or hold a
 * button binding that the scene (not the code) makes.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void RegisterPlatform()
        {
            Engine.RegisterScene("Login", BuildLogin);
            Engine.RegisterScene("Lobby", BuildLobby);
            Engine.RegisterPrefab("PlayerUI", BuildPlayerUI);
            Engine.RegisterPrefab("savemachine_msg", BuildSaveMachine);
            Engine.RegisterPrefab("evaluate_msg", () => Prefab("evaluate_msg", typeof(P_Evaluate), "closeButton", "Button (2)", "Text=喜歡這個遊戲嗎？給我們評價吧！"));
            Engine.RegisterPrefab("level_up", () => Prefab("level_up", typeof(P_SharedFB), "level_up/closeButton", "level_up/Button (1)", "level_up/vip/Text=", "level_up/star/Text=", "level_up/bg2/Text="));
            Engine.RegisterPrefab("nickname", BuildNickname);
            Engine.RegisterPrefab("Leaderboard", BuildLeaderboard);
        }

        // ---- small helpers: a child by path (made when missing), with a component, label or binding

        static GameObject At(Transform t, string path, bool active = true)
        {
            var go = t.FindChild(path).gameObject;
            go.SetActive(active);
            return go;
        }
        static Text Label(Transform t, string path, string text = "", bool active = true)
        {
            var l = At(t, path, active).GetComponent<Text>();
            l.text = text;
            return l;
        }
        static Button Btn(Transform t, string path, UnityAction click = null, bool active = true)
        {
            var b = At(t, path, active).GetComponent<Button>();
            if (click != null) b.onClick.AddListener(click);
            return b;
        }
        /// <summary>A close button that hides the view it lies in.</summary>
        static void Close(GameObject view) { Btn(view.transform, "Close", () => view.SetActive(false)); }
        static Toggle Tab(Transform t, string path, ToggleGroup group, bool on)
        {
            var tg = At(t, path).GetComponent<Toggle>();
            tg.group = group;
            tg.isOn = on;
            return tg;
        }
        /// <summary>A prefab root with a project component, buttons (paths) and texts ("path=text").</summary>
        static GameObject Prefab(string name, Type component, params string[] parts)
        {
            var root = Make(name, null, component);
            foreach (var p in parts)
                if (p.Contains("=")) Label(root.transform, p.Split('=')[0], p.Split('=')[1]);
                else Btn(root.transform, p);
            return root;
        }

        // ---- Login ------------------------------------------------------------------------------

        /// <summary>The objects that outlive the Login scene (Network keeps its root) and the login form.</summary>
        static void BuildLogin()
        {
            var root = Make("Platform", null, typeof(ServerModel), typeof(PlatformData), typeof(Network),
                typeof(ChatNetwork), typeof(BaseLoader), typeof(GameNet));
            var model = root.GetComponent<ServerModel>();
            string http = "http://" + Settings.Ip + ":" + Settings.HttpPort;
            model.ip = Settings.Ip;
            model.port = Settings.Port;
            model.downloadPath = Path.GetFullPath(Settings.Assets);
            model.thirdLoginURL = http + "/web/game/login.php?";
            model.rankingURL = http + "/web/renew/renew.php";
            model.GoldenURL = http;
            model.marqueeURL = http + "/game_client/in_game_marquee.xml";
            model.graphURL = http + "/graph";
            Facebook.Unity.FB.GraphURL = model.graphURL;
            model.cashType = "cash";                       // the in-app store list (P_IAP), not the web page

            var ctrl = root.AddComponent<P_GameCtrl>();
            var bar = Make("LoadingBar", root.transform, typeof(LoadingBar)).GetComponent<LoadingBar>();
            ctrl.loadingBar = bar;
            bar.loadingText = Label(bar.transform, "loadingText", "Loading");
            var ring = Make("Circle", bar.transform, typeof(Image), typeof(CircularBar));     // the loading ring
            ring.GetComponent<CircularBar>().circularSilder = ring.GetComponent<Image>();
            var msg = Make("MessageBox", root.transform);
            ctrl.messageBox = Make("Box", msg.transform, typeof(Text));
            Btn(msg.transform, "CloseBtn", ctrl.onCloseMsgBtn);
            Btn(msg.transform, "CloseX", ctrl.onCloseMsgBtnX);
            msg.SetActive(false);

            Make("Login", null, typeof(PGLogin));
        }

        // ---- Lobby ------------------------------------------------------------------------------

        static void BuildLobby()
        {
            var lobby = Make("Lobby", null, typeof(P_Lobby)).GetComponent<P_Lobby>();
            var t = lobby.transform;

            // the game list: one tile a game of the gamedata table, named by its game number, in a row
            // that wraps around (300 wide, 20 apart, laid out as the row's layout group does; two in view)
            var scroll = Make("ScrollRect", t, typeof(ScrollRect), typeof(UIScrollCtrl), typeof(InfiniteHorizontalScroll));
            var grid = (RectTransform)At(scroll.transform, "Grid").transform;
            scroll.GetComponent<ScrollRect>().content = grid;
            grid.gameObject.AddComponent<HorizontalLayoutGroup>().spacing = 20;
            grid.sizeDelta = new Vector2(320 * PlatformData.instance.gamescene.GameNo.Count, 300);
            ((RectTransform)scroll.transform).sizeDelta = new Vector2(640, 300);
            Make("Left", t, typeof(P_GameScrollBtn)).GetComponent<P_GameScrollBtn>().type = -1;
            Make("Right", t, typeof(P_GameScrollBtn));
            foreach (int no in PlatformData.instance.gamescene.GameNo)
            {
                var tile = Make(no.ToString(), grid, typeof(Button), typeof(P_GameItem)).transform;
                tile.gameObject.AddComponent<LayoutElement>().minWidth = 300;
                tile.localPosition = new Vector3(320 * (grid.childCount - 1), 0, 0);
                Label(tile, "JP0/Text");
                Label(tile, "LOCK", "LOCK");
                Label(tile, "PLAYNOW", "PLAY NOW");
                Label(tile, "LEVEL/Text");
                At(tile, "Gicon").AddComponent<Image>();
            }

            // personal info panel, its button grid and the music switch
            var info = At(t, "InfoSelect", false);
            Close(info);
            foreach (var b in new[] { "VIPBtn", "MailBtn", "FriendBtn", "EnternumberBtn", "EventInfoBtn", "MusicOnOffBtn", "GameIssueBtn", "ContactServiceBtn", "FantacyUrlBtn", "GoldenUrlBtn" })
                Btn(info.transform, "InfoItemScroll/Grid/" + b);
            lobby.musicFlagAni = At(info.transform, "InfoItemScroll/Grid/MusicOnOffBtn").AddComponent<Animator>();
            Btn(info.transform, "PI/icon/Image");

            lobby.mailView = At(t, "Mail", false);
            Btn(lobby.mailView.transform, "MailConfirm");

            // friends: tabs, pages, search, friend info and the page of 17 entries
            var fv = lobby.friednView = At(t, "Friend", false);
            Close(fv);
            var tabs = fv.AddComponent<ToggleGroup>();
            Tab(fv.transform, "GoodF", tabs, true);
            Tab(fv.transform, "BadF", tabs, false);
            Tab(fv.transform, "FBF", tabs, false);
            Btn(fv.transform, "PageUp", null, false);
            Btn(fv.transform, "PageDown", null, false);
            Btn(fv.transform, "FriendSearch");
            Btn(fv.transform, "InviteFB");
            var search = At(fv.transform, "SearchObj", false);
            Close(search);
            At(search.transform, "searchPlayer").AddComponent<InputField>();
            At(search.transform, "AddPlayer").AddComponent<InputField>();
            var finfo = At(fv.transform, "FriendInfo", false);
            Close(finfo);
            Label(finfo.transform, "accout/Text");
            Label(finfo.transform, "nickname/Text");
            lobby.FBList = new P_Friend[17];
            for (int i = 0; i < 17; i++)
            {
                var f = At(fv.transform, "List/Friend" + i, false);
                f.AddComponent<Button>();
                Label(f.transform, "name");
                At(f.transform, "Image").AddComponent<Image>();
                lobby.FBList[i] = f.AddComponent<P_Friend>();
            }

            lobby.messageBox = At(t, "Message", false);
            Close(lobby.messageBox);
            At(lobby.messageBox.transform, "setInputmessage").AddComponent<InputField>().textComponent = Label(lobby.messageBox.transform, "setInputmessage/Text");
            lobby.drawCoinBox = At(t, "DrawCoin", false);

            // activity list (close continues the entry chain)
            var act = At(t, "activity", false);
            Btn(act.transform, "Close", () => lobby.openViews(act));
            Tab(act.transform, "activity_list/Grid/item", At(act.transform, "activity_list/Grid").AddComponent<ToggleGroup>(), false);
            Label(act.transform, "activity_list/Grid/item/Text");

            // cat pot: prayer buttons (one a cat), the card and the message
            var cat = At(t, "cat_bg", false);
            Close(cat);
            for (int i = 1; i <= 3; i++) { int k = i; Btn(cat.transform, "GameObject/pray" + i, () => lobby.onClickPrayBtn(k)); }
            var card = At(cat.transform, "card_win", false);
            Btn(card.transform, "Close", lobby.prayResultClose);
            At(cat.transform, "cat_message", false);

            // daily sign-in: 28 day marks (close continues the entry chain)
            var sign = At(t, "Signin_bg", false);
            Btn(sign.transform, "Close", () => lobby.openViews(sign));
            for (int i = 0; i < 28; i++) Label(sign.transform, "DAY_list/" + i + "/light", "DAY" + (i + 1) + " ✓", false);
            At(sign.transform, "youget", false);

            // serial number and invite code
            var ent = At(t, "Entertain", false);
            Close(ent);
            var etabs = ent.AddComponent<ToggleGroup>();
            Tab(ent.transform, "Enternumber_btn", etabs, true);
            Tab(ent.transform, "Entertaincode_btn", etabs, false);
            At(ent.transform, "p02", false);

            // VIP panel: ten gifts (a button inside each) in a column that wraps around, and the log
            var vip = At(t, "VIP_bg", false);
            Close(vip);
            var gifts = At(vip.transform, "ScrollRect/Items");
            gifts.AddComponent<VerticalLayoutGroup>().spacing = 10;
            for (int i = 1; i <= 10; i++)
            {
                var gift = At(gifts.transform, "gift" + i);
                gift.AddComponent<LayoutElement>().minHeight = 90;
                gift.transform.localPosition = new Vector3(0, -100 * (i - 1), 0);
                Btn(gift.transform, "get");
            }
            ((RectTransform)gifts.transform).sizeDelta = new Vector2(600, 1000);
            var list = gifts.transform.parent.gameObject;
            ((RectTransform)list.transform).sizeDelta = new Vector2(600, 400);     // four gifts in view
            list.AddComponent<ScrollRect>().content = (RectTransform)gifts.transform;
            list.AddComponent<InfiniteVerticalScroll>();

            lobby.gameIssueViewObj = At(t, "GameIssue", false);
            Close(lobby.gameIssueViewObj);
            Highlights(t);
        }

        /// <summary>
        /// The lobby's highlighting decorations: Tab / Q / Z switch tile 40's highlight, tile 47 flashes
        /// after 10 s, tile 49's highlight runs through the hues, a cloud drifts over the list (a moving
        /// occluder with its Toggle Occluder button), the left arrow occludes what lies beneath it, a coin
        /// turns and the welcome sign goes after 10 s.
        /// </summary>
        static void Highlights(Transform t)
        {
            Transform grid = t.FindChild("ScrollRect/Grid");
            grid.FindChild("40").gameObject.AddComponent<HighlightingController>();
            grid.FindChild("47").gameObject.AddComponent<FlashingController>().flashingDelay = 10f;
            grid.FindChild("49").gameObject.AddComponent<SpectrumController>().speed = 200f;
            var cloud = Make("Cloud", t, typeof(OccluderController), typeof(WallMovementController)).GetComponent<WallMovementController>();
            cloud.moveX = true;
            cloud.amplitude = new Vector3(300, 0, 0);
            At(t, "Left").AddComponent<StaticOccluderController>();
            var coin = Make("Coin", t, typeof(RotationController)).GetComponent<RotationController>();
            coin.speedX = coin.speedZ = 0;
            coin.speedY = 90;
            Label(t, "Welcome", "歡迎光臨").gameObject.AddComponent<DelayedDestroyController>().destroyDelay = 10f;
        }

        // ---- the shared and lobby bundles' prefabs ----------------------------------------------

        /// <summary>The HUD: the lobby's and the games' bottom bar, top bar, jackpots, gift and chat.</summary>
        static GameObject BuildPlayerUI()
        {
            var root = Make("PlayerUI");
            var t = root.transform;
            At(t, "BottonBG/LOBY/disable", false);
            Label(t, "BottonBG/LOBY/gift/giftani", "點我領禮物", false);
            At(t, "gift_prize", false);
            At(t, "FX_CoinExplosion", false);
            At(t, "BottonBG/PLAY", false);
            Btn(t, "BottonBG/PLAY/SPIN/Button_stop", null, false);
            var ui = root.AddComponent<P_PlayerUI>();
            Btn(t, "BottonBG/PLAY/AUTO", () => P_GameCtrl.instance.playerUI.autoPlay());
            Btn(t, "Home", null, false);
            // the in-app store list: one entry an item of the server's list
            var cash = At(t, "cash", false).transform;
            for (int i = 0; i < 2; i++) { Btn(cash, "cash_list/item" + i); Label(cash, "cash_list/item" + i + "/name"); Label(cash, "cash_list/item" + i + "/price"); }
            At(t, "cash_first", false).AddComponent<Image>();
            At(t, "cash_Golden APK", false).AddComponent<Image>();
            Label(t, "missMsgCount");

            // chat panel
            var talk = At(t, "talk", false).transform;
            Label(talk, "Friends_Button/Text", "好友清單");
            Label(talk, "lobbyMsgBtn/Checkmark", "大廳");
            Label(talk, "privateMsgBtn/Checkmark", "密語", false);
            At(talk, "privateMsg", false);
            At(talk, "Inputbox/InputField").AddComponent<InputField>();
            At(talk, "FriendList", false);
            Label(talk, "FriendList/noFriend", "沒有好友", false);
            At(talk, "FriendListPanel", false);
            Btn(talk, "FriendBtn");
            Label(talk, "FriendBtn/Text");
            Btn(talk, "AddFriendBtn", null, false);

            // one chat line
            ui.chatMsgObj = Engine.BuildAsset(() =>
            {
                var line = Make("ChatMsg", null, typeof(Button), typeof(ChatMsg));
                Label(line.transform, "name");
                Label(line.transform, "msg");
                return line;
            });
            return root;
        }

        /// <summary>A game's leave panel: child 1 for players, child 2 (keep the machine) for VIPs.</summary>
        static GameObject BuildSaveMachine()
        {
            var root = Make("savemachine_msg");
            Btn(root.transform, "closeButton");
            Label(At(root.transform, "savemachine_bg", false).transform, "Text", "成為VIP即可保留機台");
            Btn(root.transform, "savemachine_bg/cash");
            Label(At(root.transform, "savemachine_vip", false).transform, "Text", "是否保留機台?");
            Btn(root.transform, "savemachine_vip/Keep");
            Btn(root.transform, "savemachine_vip/NoKeep");
            return root;
        }

        /// <summary>The nickname / password editor.</summary>
        static GameObject BuildNickname()
        {
            var root = Make("nickname");
            foreach (var f in new[] { "InputField", "InputField (1)", "InputField (2)", "InputField (3)" })
                At(root.transform, f).AddComponent<InputField>();
            Label(root.transform, "InputField/Placeholder");
            Btn(root.transform, "Button");
            Btn(root.transform, "Close", () => GameObject.Find("Lobby/nickname(Clone)").SetActive(false));
            return root;
        }

        /// <summary>The ranking: rich list and game-event list tabs, top three, own rank, ten rows.</summary>
        static GameObject BuildLeaderboard()
        {
            var root = Make("Leaderboard");
            var t = root.transform;
            var tabs = root.AddComponent<ToggleGroup>();
            Tab(t, "Leaderboard", tabs, true);
            Tab(t, "game_Leaderboard", tabs, false);
            Btn(t, "title/PageUp", null, false);
            Btn(t, "title/PageDown", null, false);
            At(t, "Image/norank", false);
            for (int i = 0; i < 10; i++)
                foreach (var c in new[] { "rank", "name", "score", "bonus" }) Label(t, "Image_list/rankList/" + i + "/" + c);
            Btn(t, "Close", () => GameObject.Find("Lobby/Rank").SetActive(false));
            return root;
        }
    }
}
