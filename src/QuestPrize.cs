using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The heart beat of a reel cell that shows the question mark: the cell pulses until DestroyQuest
/// gives it back its size and the sprite it showed before (OriSprite) and removes the script.
/// </summary>
public class QuestPrize : MonoBehaviour
{
	public Sprite OriSprite;
	Vector3 oriScale;

	void Awake()
	{
		oriScale = transform.localScale;
	}

	void Update()
	{
		transform.localScale = oriScale * (1f + 0.1f * Mathf.Abs(Mathf.Sin(Time.time * Mathf.PI)));
	}

	public void DestroyQuest()
	{
		transform.localScale = oriScale;
		GetComponent<Image>().sprite = OriSprite;
		Destroy(this);
	}
}
