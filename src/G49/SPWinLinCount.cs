using UnityEngine;
using UnityEngine.UI;

namespace G49
{
	public class SPWinLinCount : MonoBehaviour 
		
	{
		public Text moneyText;

		private long nowWinMoney = 0;
		private bool isStop = false;

		private void Update()
		{
#if UNITY_EDITOR
			if (Input.GetKeyDown (KeyCode.A)) {
				startAnim (555);
			}
#endif
		}

		/// <summary>
		/// 动画
		/// </summary>
		/// <param name="winMoney">Win money.</param>
		public void startAnim(long winMoney)
		{
			isStop = false;
			transform.position = new Vector3(0, 0, 0);
			transform.localScale = new Vector3(1f,1f,1f);
			this.gameObject.SetActive (true);
			nowWinMoney = winMoney;
			transform.FindChild("Text").GetComponent<Text>().text = winMoney.ToString("#,###");
			transform.localScale = new Vector3(1f,1f,1f);
			transform.localPosition = new Vector3(1f,1f,0);
			iTween.ScaleTo(this.gameObject,iTween.Hash("x", 1.2, "y", 1.2, "easeType", iTween.EaseType.easeInOutBack, "time", 0.1f, "islocal", true,"oncomplete","scaleEnd"));

		}
		/// <summary>
		/// 提前关闭动画
		/// </summary>
		public void stopNowAnim()
		{
			isStop = true;
			this.gameObject.SetActive (false);
		}

		/// <summary>
		/// 放大的动画
		/// </summary>
		public void scaleEnd()
		{

			iTween.MoveTo(this.gameObject,iTween.Hash("x", 0, "y", -300, "easeType", iTween.EaseType.easeInOutBack, "time", 0.8f, "islocal", true,"oncomplete","animEnd"));
			iTween.ScaleTo(this.gameObject,iTween.Hash("x", 0.5, "y", 0.5, "easeType", iTween.EaseType.easeInOutBack, "time", 0.8f, "islocal", true));
		}

		/// <summary>
		/// 动画结束
		/// </summary>
		public void animEnd()
		{
			if (isStop) {
				View.inst.setMainGameWinMoney(0, 0, 0.3f);
				return;
			}
			SPMainGame.instance.addWinMoney (nowWinMoney, 0.3f);
			nowWinMoney = 0;
			transform.localScale = new Vector3(1f,1f,1f);
			this.gameObject.SetActive (false);
		}
	}
}
