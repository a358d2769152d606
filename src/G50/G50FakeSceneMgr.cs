/*
 * Simulates scene changes by swapping prefab instances instead of loading Unity scenes, so only
 * one of login, lobby or main game exists at a time and sceneName records which. Start adopts the
 * Login object already in the scene, and other code reaches the manager through the static
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G50 {
    public class G50FakeSceneMgr : MonoBehaviour {

        public GameObject m_Login;
        public GameObject m_Lobby;
        public GameObject m_MainGame;
        private GameObject m_NowScene;

        public string sceneName;

        public static G50FakeSceneMgr instance;

        private void Awake() {
            instance = this;
        }

        void Start () {
            m_NowScene = GameObject.Find("Login");
            sceneName = "Login";
        }

        /// <summary>
        /// The current root is destroyed before the name is checked, so an unknown name leaves no
        /// scene at all and sceneName keeps its old value. Lobby runs at time scale 1 and MainGame
        /// at 1.5, and each one hands its UI root to P_GameCtrl, with true only for MainGame.
        /// </summary>
        public void changeScene(string name) {
            if (m_NowScene != null) {
                Destroy(m_NowScene);
                Resources.UnloadUnusedAssets();
                m_NowScene = null;
            }
            if (name == "Login") {
                m_NowScene = Instantiate(m_Login);
                sceneName = "Login";
            } else if (name == "Lobby") {
                m_NowScene = Instantiate(m_Lobby);
                sceneName = "Lobby";
                Time.timeScale = 1f;
                P_GameCtrl.instance.setPlayerUI(m_NowScene.transform.FindChild("Lobby/Offset/Panel/UI"), false);
            } else if (name == "MainGame") {
                m_NowScene = Instantiate(m_MainGame);
                sceneName = "MainGame";
                Time.timeScale = 1.5f;
                P_GameCtrl.instance.setPlayerUI(m_NowScene.transform.FindChild("MainGame/Offset"), true);
            } else {
                Debug.Log("load scene error!!!!!!");
            }
        }

        /// <summary>
        /// Puts the time scale back to 1 so that the 1.5 set for MainGame does not outlive this
        /// manager.
        /// </summary>
        private void OnDestroy() {
            Time.timeScale = 1f;
        }
    }
}
