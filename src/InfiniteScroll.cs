/**
 * 无限滚动条的基类：InfiniteHorizontalScroll / InfiniteVerticalScroll
 * 放在ScrollRect上，content的子物件为固定数量的item；item滚出开头一侧时移到最后，滚出结尾一侧时移回开头，
 * 不重新创建或者Destroy item。
 * GetPos(item) 为item超过开头的距离；GetVector(d * OneOrMinusOne()) 为把item往结尾移动d的位移。
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public abstract class InfiniteScroll : MonoBehaviour
{
    protected RectTransform content;
    private List<RectTransform> items = new List<RectTransform>();
    /// <summary>
    /// Read from the first child only, so the wrapping holds only when every item has this size
    /// along the scroll axis.
    /// </summary>
    private float itemSize;
    /// <summary>
    /// Content position at the previous LateUpdate; an unchanged position skips the check.
    /// </summary>
    private float lastPos;

    protected abstract float GetSize(RectTransform item);
    protected abstract float GetDimension(Vector2 vector);
    protected abstract Vector2 GetVector(float value);
    protected abstract int OneOrMinusOne();

    /// <summary>
    /// Default for a vertical list: the item's local y plus content's local y.
    /// </summary>
    protected virtual float GetPos(RectTransform item)
    {
        return item.localPosition.y + content.localPosition.y;
    }

    protected virtual void Start()
    {
        content = GetComponent<ScrollRect>().content;
        foreach (Transform item in content) {
            items.Add((RectTransform)item);
        }
        if (items.Count == 0) {
            return;
        }
        itemSize = GetSize(items[0]);
        lastPos = GetDimension(content.anchoredPosition);
    }

    protected virtual void LateUpdate()
    {
        if (items.Count == 0 || GetDimension(content.anchoredPosition) == lastPos) {
            return;
        }
        lastPos = GetDimension(content.anchoredPosition);

        // Example: 5 items of 100 give total 500; an item at 130 is past 100 and moves to -370,
        // and one at -400 is at or below -400 and moves back to 100, so positions stay in (-400,
        // 100].
        float total = itemSize * items.Count;
        foreach (RectTransform item in items) {
            float pos = GetPos(item);
            if (pos > itemSize) {//滚出开头，移到最后
                item.localPosition += (Vector3)GetVector(total * OneOrMinusOne());
            }
            else if (pos <= itemSize - total) {//滚出结尾，移回开头
                item.localPosition -= (Vector3)GetVector(total * OneOrMinusOne());
            }
        }
    }
}
