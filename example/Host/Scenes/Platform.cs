/*
 * The platform's scenes: "Login" (the persistent platform objects and the login form) and
 * "Lobby" (the lobby and its game tiles), and the prefabs of the shared and lobby bundles.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void RegisterPlatform()
        {
            Engine.RegisterScene("Login", BuildLogin);
            Engine.RegisterScene("Lobby", BuildLobby);
        }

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

            var ctrl = root.AddComponent<P_GameCtrl>();
            ctrl.loadingBar = Make("LoadingBar", root.transform, typeof(LoadingBar)).GetComponent<LoadingBar>();
            var msg = Make("MessageBox", root.transform);
            ctrl.messageBox = Make("Box", msg.transform, typeof(Text));
            Make("CloseBtn", msg.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(ctrl.onCloseMsgBtn);
            Make("CloseX", msg.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(ctrl.onCloseMsgBtnX);
            msg.SetActive(false);

            Make("Login", null, typeof(PGLogin));
        }

        static void BuildLobby()
        {
            var lobby = Make("Lobby", null, typeof(P_Lobby));
            // one tile a game of the gamedata table, named by its game number
            foreach (int no in new[] { 40, 47, 49, 50 })
                Make(no.ToString(), lobby.transform, typeof(Button), typeof(P_GameItem));
        }
    }
}
