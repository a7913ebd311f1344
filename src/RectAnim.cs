using System;
using UnityEngine;

/**
* @file RectAnim.cs
* @brief Helper class for GuiRect animations.
* @details Unlike most anim classes, this provides a set of static methods to calculate each step of an animation rather than to execute the animation itself.
*/
[System.Serializable]
/** 
* @class RectAnim
* @brief Class RectAnim that inherits its functionality from "MonoBehaviour".
*/
public class RectAnim : MonoBehaviour
{
    /// <summary>
    /// Shrinks only the width; x stays fixed, so the rect collapses toward its left edge.
    /// Mathf.Lerp clamps amt to 0..1, e.g. width 200 at amt 0.25 gives 150.
    /// </summary>
    public static Rect CollapseX(Rect cRect, float amt)
    {
        cRect.width = Mathf.Lerp(cRect.width, 0, amt);
        return cRect;
    }

    /// <summary>
    /// Grows width and height toward mRect's size; its position is ignored.
    /// </summary>
    public static Rect Expand(Rect cRect, float amt, Rect mRect)
    {
        cRect.width = Mathf.Lerp(cRect.width, mRect.width, amt);
        cRect.height = Mathf.Lerp(cRect.height, mRect.height, amt);
        return cRect;
    }

    public void Main()
    {
    }
}
