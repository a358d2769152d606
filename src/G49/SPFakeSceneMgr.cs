using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace G49
{
    public class SPFakeSceneMgr : MonoBehaviour
    {

        //測試場景說明:預設進入Login場景。
        //也可以透過改變symbolFuc.rate來變更中獎機率
        public GameObject m_Login;
        public GameObject m_Lobby;
        public GameObject m_MainGame;
        GameObject m_NowScene;
        public string sceneName;
        /// <summary>
        /// Assigned in Awake, so other code can reach changeScene through it once this component
        /// has woken.
        /// </summary>
        public static SPFakeSceneMgr instance = null;
        void Awake()
        {
            instance = this;
        }
        // Use this for initialization
        void Start()
        {
            m_NowScene = GameObject.Find("Login");
            sceneName = "Login";
        }

        public void changeScene(string name)
        {
            if (m_NowScene != null)
            {
                Destroy(m_NowScene);
                Resources.UnloadUnusedAssets();
                m_NowScene = null;

            }
            if (name == "Login")
            {
                m_NowScene = Instantiate(m_Login);
                sceneName = "Login";
            }
            else if (name == "Lobby")
            {
                m_NowScene = Instantiate(m_Lobby);
                sceneName = "Lobby";
                
                // This child path must match the Lobby prefab hierarchy, or FindChild returns
                // null.
                P_GameCtrl.instance.setPlayerUI(m_NowScene.transform.FindChild("Lobby/Offset/panel/UI"), false);

            }
            else if (name == "MainGame")
            {
                m_NowScene = Instantiate(m_MainGame);
                sceneName = "MainGame";

                P_GameCtrl.instance.setPlayerUI(m_NowScene.transform.FindChild("MainGame/Offset/Panel"), true);
            }
            else
            {
                // The old scene is already destroyed by this point, so an unknown name leaves
                // m_NowScene null and sceneName unchanged.
                Debug.Log("load scene error!!!!!!");
            }

        }
    }
}
