/*
 * Exposes the lobby's jackpot, money and page labels and a sprite list through a static instance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G50
{
public class G50LobbyUI : MonoBehaviour {
    public static G50LobbyUI instance;
    public Text JackPotTxt;
    public Text MoneyTxt;
    public Text PageTxt;

    public Sprite[] bearImgList;

	void Awake() {
        instance = this;
	}
}
}
