/*
 * Adds a UIEventListener at Start and forwards the button's object name to Control.inst. Clicks
 * always go through, while pointer enter and exit go only while SPFakeSceneMgr reports the
 * MainGame scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G49
{
    [RequireComponent(typeof(Button))]
    public class buttonEvent : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            Button btn = GetComponent<Button>();
            UIEventListener listener = btn.gameObject.AddComponent<UIEventListener>();
            listener.OnClick += (GameObject gb) =>
            {
                // The object name is the command key, so renaming a button changes what Control
                // receives.
                Debuger.Log(gb.name);
                Control.inst.BTNsListener(gb.name);
            };

            //mouse enter
            listener.OnMouseEnter += (GameObject gb) =>
            {
                if (SPFakeSceneMgr.instance.sceneName == "MainGame")
                {
                    Control.inst.BTN_MainGame_Enter(gb.name);
                }

            };
            //mouse exit
            listener.OnMouseExit += (GameObject gb) =>
            {
                if (SPFakeSceneMgr.instance.sceneName == "MainGame")
                {
                    Control.inst.BTN_MainGame_Exit(gb.name);
                }
            };
        }
    }
}
