/*
 * Maps a rectangle laid out in one pixel context into another. ConvertRectToNewContext first
 * shifts the rect so its anchor point keeps the same relative position within the context. It then
 * resizes the rect around that anchor, with factors picked by the AspectSettings type. The anchor
 * point and scale settings are the only state. The static rect helpers convert between pixel
 * positions and coordinates normalized to a rect.
 */
using UnityEngine;

[System.Serializable]
public class AnchorSettings {
    public PivotType anchorType = PivotType.fixedAlign;
    /// <summary>
    /// Normalized position inside the rect: (0,0) is the rect's x,y corner and (1,1) the opposite
    /// corner; the default is the centre.
    /// </summary>
    public Vector2 anchorPoint = new Vector2(0.5f, 0.5f);
}

[System.Serializable]
public class AspectSettings {
    public AspectType aspectType;
    /// <summary>
    /// Growth per doubling of the context size: the factor is (1 + scalePercentage) raised to log2
    /// of the size ratio, so 1 tracks the context exactly and 0 turns scaling off.
    /// </summary>
    public float scalePercentage = 1;
    /// <summary>
    /// Multiplied into every scale factor only when scaleWithDPI is set.
    /// </summary>
    [HideInInspector]
    public float dpiFactor = 1;
}

[System.Serializable]
public class Aspect {
    public AnchorSettings anchor = new AnchorSettings();
    public AspectSettings aspect = new AspectSettings();
    public bool scaleWithDPI = false;

    /// <summary>
    /// Inverse of TransformFromRect: expresses a pixel position as a fraction of bbx, so bbx needs
    /// nonzero width and height. A point at (300,150) in the rect (100,100,400,100) gives
    /// (0.5,0.5).
    /// </summary>
    public static Vector2 TransformToRect(Vector2 vec, Rect bbx) {
        return new Vector2((vec.x - bbx.x) / bbx.width, (vec.y - bbx.y) / bbx.height);
    }

    public static Vector2 TransformFromRect(Vector2 vec, Rect bbx) {
        return new Vector2(bbx.x + (vec.x * bbx.width), bbx.y + (vec.y * bbx.height));
    }

    /// <summary>
    /// Finds how far the anchor must travel: its pixel position in the old rect is normalized
    /// against the old context and mapped into the new one. With anchor (0.5,0.5), rect
    /// (100,100,200,100), an 800x600 old context and a 1600x1200 new one at the origin, the anchor
    /// goes from (200,150) to (400,300), an offset of (200,150).
    /// </summary>
    public Vector2 GetAnchorPointOffset(Rect oldPixelRect, Rect oldContext, Rect newContext) {
        Vector2 anchorPixelPos = TransformFromRect(anchor.anchorPoint, oldPixelRect);
        Vector2 relativeAnchorPos = TransformToRect(anchorPixelPos, oldContext);
        Vector2 anchorNewPixelPos = TransformFromRect(relativeAnchorPos, newContext);
        return anchorNewPixelPos - anchorPixelPos;
    }

    private Vector2 GetScaleMultiplier(AspectType type, Rect oldPixelRect, Rect oldContext, Rect newContext) {
        // Types not handled below keep both factors at 1.
        Vector2 scaleMultiplier = new Vector2(1, 1);
        // Used only by the modes that derive one axis from the other; a zero-height rect leaves it
        // undefined.
        float aspectRatio = oldPixelRect.width / oldPixelRect.height;
        switch (type) {
            case AspectType.scaleWithResolution:
                // Example: scalePercentage 0.5 and a context twice as wide gives 1.5^1 = 1.5; at
                // half the width it gives 1.5^-1, about 0.67.
                scaleMultiplier.x = Mathf.Pow((1 + aspect.scalePercentage), Mathf.Log((newContext.width / oldContext.width), 2)) * (scaleWithDPI ? aspect.dpiFactor : 1);
                scaleMultiplier.y = Mathf.Pow((1 + aspect.scalePercentage), Mathf.Log((newContext.height / oldContext.height), 2)) * (scaleWithDPI ? aspect.dpiFactor : 1);
                break;
            case AspectType.keepPixelSize:
                scaleMultiplier.x *= scaleWithDPI ? aspect.dpiFactor : 1;
                scaleMultiplier.y *= scaleWithDPI ? aspect.dpiFactor : 1;
                break;
            case AspectType.scaleWidth:
                scaleMultiplier.x = Mathf.Pow((1 + aspect.scalePercentage), Mathf.Log((newContext.width / oldContext.width), 2)) * (scaleWithDPI ? aspect.dpiFactor : 1);
                // This simplifies to scaleMultiplier.x, so both axes share one factor and the rect
                // keeps its aspect ratio.
                scaleMultiplier.y = (oldPixelRect.width * scaleMultiplier.x / aspectRatio) / oldPixelRect.height;
                break;
            case AspectType.scaleHeight:
                scaleMultiplier.y = Mathf.Pow((1 + aspect.scalePercentage), Mathf.Log((newContext.height / oldContext.height), 2)) * (scaleWithDPI ? aspect.dpiFactor : 1);
                // Likewise equal to scaleMultiplier.y, which keeps the aspect ratio.
                scaleMultiplier.x = (oldPixelRect.height * scaleMultiplier.y) * aspectRatio / oldPixelRect.width;
                break;
            // The other axis stays at 1, so the rect's aspect ratio changes.
            case AspectType.scaleHeightOnly:
                scaleMultiplier.y = Mathf.Pow((1 + aspect.scalePercentage), Mathf.Log((newContext.height / oldContext.height), 2)) * (scaleWithDPI ? aspect.dpiFactor : 1);
                break;
            case AspectType.scaleWidthOnly:
                scaleMultiplier.x = Mathf.Pow((1 + aspect.scalePercentage), Mathf.Log((newContext.width / oldContext.width), 2)) * (scaleWithDPI ? aspect.dpiFactor : 1);
                break;
            case AspectType.scaleSmart:
                float newRatio = newContext.width / newContext.height;
                // Smart picks the axis that has become relatively scarcer: a new context narrower
                // than the old scales by width, otherwise by height.
                if (newRatio >= oldContext.width / oldContext.height) {
                    scaleMultiplier.y = Mathf.Pow((1 + aspect.scalePercentage), Mathf.Log((newContext.height / oldContext.height), 2)) * (scaleWithDPI ? aspect.dpiFactor : 1);
                    scaleMultiplier.x = (oldPixelRect.height * scaleMultiplier.y) * aspectRatio / oldPixelRect.width;
                } else {
                    scaleMultiplier.x = Mathf.Pow((1 + aspect.scalePercentage), Mathf.Log((newContext.width / oldContext.width), 2)) * (scaleWithDPI ? aspect.dpiFactor : 1);
                    scaleMultiplier.y = (oldPixelRect.width * scaleMultiplier.x / aspectRatio) / oldPixelRect.height;
                }
                break;
        }
        return scaleMultiplier;
    }

    public Rect ScaleAroundAnchor(Rect r, Vector2 scale) {
        // Subtracting the anchor's share of the growth keeps the anchor point fixed. Example: x
        // 100, width 200, anchor 0.5 and scale 2 move x by 100 to 0 and set the width to 400,
        // leaving the anchor at 200.
        r.x -= this.anchor.anchorPoint.x * (r.width * (scale.x - 1));
        r.y -= this.anchor.anchorPoint.y * (r.height * (scale.y - 1));
        r.width *= scale.x;
        r.height *= scale.y;
        return r;
    }

    public Rect MoveToPoint(Rect r, Vector2 screenPos) {
        // Translates only and keeps the size, so the rect's anchor point lands exactly on
        // screenPos.
        Vector2 anchor = TransformFromRect(this.anchor.anchorPoint, r);
        Vector2 delta = screenPos - anchor;
        r.x += delta.x;
        r.y += delta.y;
        return r;
    }

    public Rect ConvertRectToNewContext(Rect oldPixelRect, Rect oldContext, Rect newContext) {
        // Moving first and then scaling around the anchor puts the anchor at its context-relative
        // spot. The multiplier is computed from the original rect, whose size the move does not
        // change.
        Rect newPixelRect = oldPixelRect;
        Vector2 anchorOffset = GetAnchorPointOffset(oldPixelRect, oldContext, newContext);
        newPixelRect.x += anchorOffset.x;
        newPixelRect.y += anchorOffset.y;
        Vector2 scaleMultiplier = GetScaleMultiplier(aspect.aspectType, oldPixelRect, oldContext, newContext);
        newPixelRect = ScaleAroundAnchor(newPixelRect, scaleMultiplier);
        return newPixelRect;
    }
}
