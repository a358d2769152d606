/*
 * On the lobby's "ScrollRect": while a P_GameScrollBtn arrow is held, scrolls the game list in the
 * arrow's direction (type 1 forward, -1 back) at scrollSpeed (normalized position per second), on
 * past either end: InfiniteHorizontalScroll wraps the tiles round.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScrollCtrl : MonoBehaviour
{
    public float scrollSpeed = 0.5f;
    private ScrollRect scrollRect;
    private int scrollType;

    void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();
    }

    void Update()
    {
        if (scrollType == 0) {
            return;
        }
        scrollRect.horizontalNormalizedPosition += scrollType * scrollSpeed * Time.deltaTime;
    }

    public void OnPointerDown(int _type)
    {
        scrollType = _type;
    }

    public void OnPointerUp()
    {
        scrollType = 0;
    }
}
