using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The heart beat of a reel cell that shows the question mark: the cell pulses while its reel
/// turns (the reel writes the cell's symbol into OriSprite on every step). Once the reel has
/// stopped, the question mark turns over for the length of Game_Item.Question's clip (the time
/// Control waits before it shows the wins), then gives the cell back its symbol. DestroyQuest gives
/// the cell back its size and removes the script.
/// </summary>
public class QuestPrize : MonoBehaviour
{
	public Sprite OriSprite;
	Vector3 oriScale;
	Sprite lastSprite;
	float still;

	void Awake()
	{
		oriScale = transform.localScale;
	}

	void Update()
	{
		transform.localScale = oriScale * (1f + 0.1f * Mathf.Abs(Mathf.Sin(Time.time * Mathf.PI)));
		if (OriSprite != lastSprite)
		{
			lastSprite = OriSprite;
			still = 0;
			return;
		}
		still += Time.deltaTime;
		if (still >= Control.inst.GetQuestTIme())
		{
			GetComponent<Image>().sprite = OriSprite;
			DestroyQuest();
		}
	}

	public void DestroyQuest()
	{
		transform.localScale = oriScale;
		Destroy(this);
	}
}
