/*
 * Drives the loading bar image and the percent label under this object, finding them by child path
 * when the component wakes.
 */
using UnityEngine;

using UnityEngine.UI;

namespace G50
{
	public class Loading: MonoBehaviour
	{
		private Image LoadingBar;
		private Text  percentTxt;
		private float barWidth;
		public static Loading inst;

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
			barWidth = base.transform.FindChild("bar_bg/bar").GetComponent<RectTransform>().rect.width;
			LoadingBar = base.transform.FindChild("bar_bg/bar").GetComponent<Image>();

			percentTxt = base.transform.FindChild("Text").GetComponent<Text>();
		}

		/// <summary>
		/// Turns a whole percent into the image fill, so 55 gives 0.55; a value above 100 still
		/// sets the fill but leaves the label showing its last text.
		/// </summary>
		public void LoadingBarPa( int _Pa )
		{
			if(!LoadingBar)
			{
				return;
			}

			float temp = _Pa / 100f;
			LoadingBar.fillAmount = temp;
			if(_Pa <= 100)
			{
				percentTxt.text = _Pa.ToString() + "%";
			}
		}

		public void OnDisconnect()
		{
			gameObject.SetActive(false);
		}

		public void WrapShow( bool OnOff = true )
		{
			if(!base.transform)
			{
				return;
			}
			gameObject.SetActive(OnOff);
		}
	}
}
