/*
 * The platform's loading overlay, kept on the persistent object and reached through
 * P_GameCtrl.loadingBar. setBarSchedule shows the overlay and fills the bar (0..1); a full bar is
 * hidden half a second later, as CheckVersion does, so the lobby and the games, which only move
 * the bar through P_GameCtrl.UpdateLoadingBar, do not stay covered. setImageSprite shows the icon
 * of the game being loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LoadingBar : MonoBehaviour
{
    public Image bar;
    public Text loadingText;
    public Image gameIcon;

    /// <summary>
    /// 更新讀取條進度
    /// </summary>
    public void setBarSchedule(float _value)
    {
        gameObject.SetActive(true);
        bar.fillAmount = _value;

        CancelInvoke("hideBar");
        if (_value >= 1) {
            Invoke("hideBar", 0.5f);
        }
    }

    void hideBar()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 讀取中文字：在文字後面輪流加上 . .. ...
    /// </summary>
    public IEnumerator loadLoadingText()
    {
        string text = loadingText.text;
        int dots = 0;
        while (true) {
            loadingText.text = text + new string('.', dots);
            dots = (dots + 1) % 4;
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// 讀取中的遊戲圖示
    /// </summary>
    public void setImageSprite(Sprite _sprite)
    {
        gameIcon.sprite = _sprite;
    }
}
