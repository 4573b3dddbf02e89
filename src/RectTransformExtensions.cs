/*
 * Extension methods that change a RectTransform's pivot or anchors while shifting its position and
 * size so the rect stays where it is on screen. The overloads taking floats or a single anchor
 * forward to the two Vector2 forms.
 */
using UnityEngine;

public static class RectTransformExtensions
{
    public static void SetPivotWithKeepingPosition(this RectTransform rectTransform, Vector2 targetPivot)
    {
        // Moving the pivot by a fraction of the size moves the pivot point by that many pixels, so
        // anchoredPosition shifts by the same amount: a rect 200 wide with its pivot moved from
        // 0.5 to 0 shifts by -100.
        Vector2 deltaPivot = targetPivot - rectTransform.pivot;
        rectTransform.pivot = targetPivot;
        Vector2 adjustPos = new Vector2(rectTransform.sizeDelta.x * deltaPivot.x, rectTransform.sizeDelta.y * deltaPivot.y);
        rectTransform.anchoredPosition += adjustPos;
    }

    public static void SetPivotWithKeepingPosition(this RectTransform rectTransform, float x, float y)
        => rectTransform.SetPivotWithKeepingPosition(new Vector2(x, y));

    public static void SetAnchorWithKeepingPosition(this RectTransform rectTransform, Vector2 targetAnchor)
        => rectTransform.SetAnchorWithKeepingPosition(targetAnchor, targetAnchor);

    public static void SetAnchorWithKeepingPosition(this RectTransform rectTransform, float x, float y)
        => rectTransform.SetAnchorWithKeepingPosition(new Vector2(x, y));

    public static void SetAnchorWithKeepingPosition(this RectTransform rectTransform, Vector2 targetMinAnchor, Vector2 targetMaxAnchor)
    {
        var parent = rectTransform.parent as RectTransform;
        if (parent == null)
        {
            Debug.LogError("Parent cannot find.");
        }

        Vector2 deltaMin = targetMinAnchor - rectTransform.anchorMin;
        Vector2 deltaMax = targetMaxAnchor - rectTransform.anchorMax;
        rectTransform.anchorMin = targetMinAnchor;
        rectTransform.anchorMax = targetMaxAnchor;

        float parentWidth = parent.rect.width;
        float parentHeight = parent.rect.height;
        // Each anchor edge moves by its delta times the parent size; sizeDelta absorbs the change
        // in anchor span and anchoredPosition the pivot-weighted shift. With a parent 400 wide and
        // anchors moved from 0.5 to 0 and 1, the offsets are -200 and 200, sizeDelta.x falls by
        // 400, and with pivot 0.5 the position shift is 0.
        float mainMinOffsetX = parentWidth * deltaMin.x;
        float mainMaxOffsetX = parentWidth * deltaMax.x;
        float mainMinOffsetY = parentHeight * deltaMin.y;
        float mainMaxOffsetY = parentHeight * deltaMax.y;
        rectTransform.sizeDelta += new Vector2(mainMinOffsetX - mainMaxOffsetX, mainMinOffsetY - mainMaxOffsetY);

        Vector2 pivot = rectTransform.pivot;
        rectTransform.anchoredPosition -= new Vector2(
            mainMinOffsetX * (1 - pivot.x) + mainMaxOffsetX * pivot.x,
            mainMinOffsetY * (1 - pivot.y) + mainMaxOffsetY * pivot.y);
    }

    public static void SetAnchorWithKeepingPosition(this RectTransform rectTransform, float minX, float minY, float maxX, float maxY)
        => rectTransform.SetAnchorWithKeepingPosition(new Vector2(minX, minY), new Vector2(maxX, maxY));
}
