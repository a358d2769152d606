/*
 * Confirm box prefab that Alert fills after instantiating it. Awake publishes the instance in inst
 * and caches its child parts by name; Alert's coroutine then sets the title, body and buttons.
 * Button callbacks are method names on this component run through Invoke, so DoCloseWindow,
 * DoQuit, intoKeepTable and intoNewTable are reached that way.
 */
using UnityEngine;
using UnityEngine.UI;

namespace STRIPPER
{
    public class Alert_ConfirmBox : MonoBehaviour
    {
        public Transform H1;
        public Transform P;
        public Transform BTN_Close;
        public Transform BTN_0;
        public Transform BTN_1;

        public static Alert_ConfirmBox inst;
        public Button CloseWindow;

        #region [[Attr]]
        #endregion
        private void Awake()
        {
            inst = this;
            AwakeSet();
        }

        private void Start()
        {
            BTN_Listener();

        }

        private void Update()
        {
        }
        #region [[AwakeSet]]
        private void AwakeSet()
        {
            H1 = transform.FindChild("H1");
            P = transform.FindChild("P");
            BTN_Close = transform.FindChild("BTN_Close");
            BTN_0 = transform.FindChild("BTN_0");
            BTN_1 = transform.FindChild("BTN_1");
            // Looked up as BTN_CLose, the same name isCloseBTN toggles.
            CloseWindow = transform.FindChild("BTN_CLose").GetComponent<Button>();
        }
        /// <summary>
        /// AlertEmbed always empties AlertParent first, so this destroys the box that holds this
        /// component.
        /// </summary>
        void DoCloseWindow()
        {
            Alert.inst.AlertEmbed(string.Empty, true, null, null, null, null, null, null, true);
            Audio.inst.BTN_Click();
        }
        void DoQuit()
        {
            Alert.inst.AlertEmbed(string.Empty, true, null, null, null, null, null, null, true);
            Audio.inst.BTN_Click();
            Application.Quit();
        }

        void BTN_Listener()
        {
            CloseWindow.onClick.AddListener(()=>{DoCloseWindow();});
        }
        #endregion
        #region [[Method]]
        public void DoH1(string MyH1)
        {
            H1.GetComponent<Text>().text = MyH1;
        }
        public void DoP(string MyP)
        {
            P.FindChild("Span").GetComponent<Text>().text = MyP;
        }
        /// <summary>
        /// A null BTN1 removes the second button and moves the first to x 0 to centre it. Each
        /// callback is a method name called on this component through Invoke with no delay, e.g.
        /// DoQuit.
        /// </summary>
        public void DoBTN(string BTN0,string BTN0_Func, string BTN1,string BTN1_Func)
        {
            BTN_0.FindChild("Text").GetComponent<Text>().text = BTN0;
            BTN_1.FindChild("Text").GetComponent<Text>().text = BTN1;
            Button b0 = BTN_0.GetComponent<Button>();
            Button b1 = BTN_1.GetComponent<Button>();
            if (BTN1 == null)
            {
                Destroy(BTN_1.gameObject);
                RectTransform RT = BTN_0.GetComponent<RectTransform>();
                Vector3 V3 = RT.localPosition;
                V3.x = 0;
                RT.localPosition = V3;
            }
            if (BTN0_Func != null)
            {
                
                b0.onClick.AddListener(()=>{Invoke(BTN0_Func, 0); });

            }
            if (BTN1_Func != null)
            { 
                b1.onClick.AddListener(()=>{Invoke(BTN1_Func, 0); });
            }
        }
        public void NoBTN()
        {
            BTN_0.gameObject.SetActive(false);
            BTN_1.gameObject.SetActive(false);
        }
        #region [func]
        /// <summary>
        /// Reached only by name from a button callback; hands off to Network.inst and plays the
        /// click sound.
        /// </summary>
        void intoKeepTable()
        {
            Debuger.Log("進保留");
            Network.inst.intoKeepTable();
            Audio.inst.BTN_Click();
        }
        void intoNewTable()
        {
            Debuger.Log("進新桌");
            Network.inst.intoNewTable();
            Audio.inst.BTN_Click();
        }
        #endregion
        #endregion
        #region [[Ani]]
        /// <summary>
        /// Toggles the same BTN_CLose child that DoCloseWindow is wired to.
        /// </summary>
        public void isCloseBTN(bool isClose)
        {
            transform.FindChild("BTN_CLose").gameObject.SetActive(isClose);
        }
        #endregion

    }
}
