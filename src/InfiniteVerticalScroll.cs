/**
 * 无限滚动条
 * 类似于游戏商店的进度条无限滚动，只显示一部分内容，每次只增减位置和数值，而不重新创建或者Destroy item
 * 优点：支持大量项目的滚动，避免产生大量Object，目前的期望滚动对象类似于物品商店满级进度条的形式。
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///  InfiniteScroll with vertical mode 
/// </summary>
public class InfiniteVerticalScroll : InfiniteScroll
{
    protected override float GetSize(RectTransform item)
    {
        // The step each item takes is its LayoutElement minHeight plus the content's
        // VerticalLayoutGroup spacing, for example 80 + 10 = 90; both components must exist.
        return item.GetComponent<LayoutElement>().minHeight + content.GetComponent<VerticalLayoutGroup>().spacing;
    }

    protected override float GetDimension(Vector2 vector)
    {
        return vector.y;
    }

    protected override Vector2 GetVector(float value)
    {
        // Puts the value on y, negated, the same way the horizontal list negates x.
        return new Vector2(0, -value);
    }

    protected override int OneOrMinusOne()
    {
        // Returns 1, where the horizontal list returns -1.
        return 1;
    }
}
