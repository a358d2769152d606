/**
 * 无限滚动条
 * 类似于游戏商店的进度条无限滚动，只显示一部分内容，每次只增减位置和数值，而不重新创建或者Destroy item
 * 优点：支持大量项目的滚动，避免产生大量Object，目前的期望滚动对象类似于物品商店满级进度条的形式。
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// InfiniteScroll with horizontal 
/// </summary>
public class InfiniteHorizontalScroll : InfiniteScroll
{
    /// <summary>
    /// The step each item takes is its LayoutElement minWidth plus the content's
    /// HorizontalLayoutGroup spacing, for example 120 + 8 = 128; both components must exist.
    /// </summary>
    protected override float GetSize(RectTransform item)
    {
        return item.GetComponent<LayoutElement>().minWidth + content.GetComponent<HorizontalLayoutGroup>().spacing;
    }

    protected override float GetDimension(Vector2 vector)
    {
        return vector.x;
    }

    protected override Vector2 GetVector(float value)
    {
        return new Vector2(-value, 0);
    }

    /// <summary>
    /// Negates the sum of the item and content x offsets: an item at 300 inside content at -250
    /// gives -300 + 250 = -50.
    /// </summary>
    protected override float GetPos(RectTransform item)
    {
        return -item.localPosition.x - content.localPosition.x;
    }

    protected override int OneOrMinusOne()
    {
        return -1;
    }
}
