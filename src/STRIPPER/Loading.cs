/*
 * Publishes one static instance that shows, hides and fills a loading bar found under the child
 * "Wrap". Awake resolves these references, so callers must not use the instance before then.
 */
using UnityEngine;
using UnityEngine.UI;

namespace STRIPPER
{
    public class Loading : MonoBehaviour
    {
        public static Loading inst;
        Transform LoadingUI;
		Image LoadingBar;
        Image Loading_Bar_Finish;

        // Use this for initialization
        void Awake()
        {
            inst = this;
            LoadingBar_Set();
        }

        void Start()
        {
        }

        void LoadingBar_Set()
        {
            LoadingUI = transform.FindChild("Wrap");
            LoadingBar = LoadingUI.FindChild("Title/Title_Red").GetComponent<Image>();
        }

        public void LoadingBarPa(int _Pa)
        {
            // The percentage is divided as a float, so 45 becomes a fill of 0.45.
            float MyPa = _Pa / 100f;
            LoadingBar.fillAmount = MyPa;
		}

        public void OnDisconnect()
        {
			LoadingUI.gameObject.SetActive(false);
		}

		public void WrapShow(bool OnOff = true){
			LoadingUI.gameObject.SetActive(OnOff);
		}


    }
}
