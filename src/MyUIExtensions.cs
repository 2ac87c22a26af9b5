/*
 * Small UI helpers built on DOTween: replacing a colour's alpha, stretching a RectTransform into a
 * line between two points, matching another RectTransform's size and centre, image fades and grid
 * moves. The MoveTo overloads turn a distance into a duration counted in cell widths of
 * Point.PointSize.x. They then start a local-move tween, in some overloads with a scale tween
 * alongside.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UniRx;

public static class MyUIExtensions
{
    public static Color Fade(this Color color, float alpha)
    {
        return new Color(color.r, color.g, color.b, alpha);
    }

    public static void DrawUILine(RectTransform lineRect, Vector2 position1, Vector2 position2, float width)
    {
        // The rect is placed at position1 and sized to the full distance, so its pivot must sit on
        // the line's end for the line to reach position2. The second overload keeps the current
        // height as the thickness.
        lineRect.localPosition = position1;
        lineRect.sizeDelta = new Vector2(Vector2.Distance(position1, position2), width);
        lineRect.localEulerAngles = (position1 - position2).Angle();
    }

    public static void DrawUILine(RectTransform lineRect, Vector2 position1, Vector2 position2)
    {
        lineRect.localPosition = position1;
        lineRect.sizeDelta = new Vector2(Vector2.Distance(position1, position2), lineRect.sizeDelta.y);
        lineRect.localEulerAngles = (position1 - position2).Angle();
    }

    public static void CopySizeOf(this RectTransform thisRectTransform, RectTransform copyOf)
    {
        // Centres pivot and anchors so that sizeDelta equals the visible size. It then moves to
        // copyOf's pivot and shifts by the gap between that pivot and the centre. Example: copyOf
        // pivot (0,0) with size (200,100) shifts by (+100,+50), landing on copyOf's centre.
        var anchor = new Vector2(0.5f, 0.5f);
        thisRectTransform.pivot = anchor;
        thisRectTransform.anchorMin = anchor;
        thisRectTransform.anchorMax = anchor;
        var size = copyOf.rect.size;
        thisRectTransform.sizeDelta = size;
        thisRectTransform.position = copyOf.position;
        thisRectTransform.localPosition += new Vector3((anchor.x - copyOf.pivot.x) * size.x, (anchor.y - copyOf.pivot.y) * size.y);
    }

    public static void FadeIn(this Image img, float time, float delay = 0f, TweenCallback onComplete = null, Ease ease = Ease.InQuad)
    {
        // Alpha is forced to 0 at once, so the image stays hidden during the delay; FadeOut
        // instead starts from the current alpha.
        img.color = new Color(img.color.r, img.color.g, img.color.b, 0f);
        if (onComplete != null)
        {
            img.DOFade(1f, time).SetEase(ease).SetDelay(delay).OnComplete(onComplete);
        }
        else
        {
            img.DOFade(1f, time).SetEase(ease).SetDelay(delay);
        }
    }

    public static void FadeOut(this Image img, float time, float delay = 0f, TweenCallback onComplete = null, Ease ease = Ease.InQuad)
    {
        if (onComplete != null)
        {
            img.DOFade(0f, time).SetEase(ease).SetDelay(delay).OnComplete(onComplete);
        }
        else
        {
            img.DOFade(0f, time).SetEase(ease).SetDelay(delay);
        }
    }

    public static void MoveTo(this Transform transform, Point to, float speed, float delay = 0f, TweenCallback onComplete = null, Ease ease = Ease.InQuad)
    {
        var from = transform.localPosition;
        var toPos = to.GetPos();
        // Speed is seconds per cell width, not units per second. Distance 300 with PointSize.x 100
        // and speed 0.2 gives 0.6 s, with the delay added on top.
        float duration = Vector2.Distance(from, toPos) / Point.PointSize.x * speed;

        if (onComplete != null)
        {
            transform.DOLocalMove(toPos, duration).SetEase(ease).SetDelay(delay).OnComplete(onComplete);
        }
        else
        {
            transform.DOLocalMove(toPos, duration).SetDelay(delay).SetEase(ease);
        }
    }

    public static void MoveTo(this Transform transform, Point from, Point to, float speed, float delay = 0f, TweenCallback onComplete = null, Ease ease = Ease.InQuad)
    {
        var fromPos = from.GetPos();
        var toPos = to.GetPos();
        float duration = Vector2.Distance(fromPos, toPos) / Point.PointSize.x * speed;

        // Jumps to from right away, before the delay elapses.
        transform.localPosition = fromPos;

        if (onComplete != null)
        {
            transform.DOLocalMove(toPos, duration).SetDelay(delay).SetEase(ease).OnComplete(onComplete);
        }
        else
        {
            transform.DOLocalMove(toPos, duration).SetDelay(delay).SetEase(ease);
        }
    }

    public static void MoveTo(this Transform transform, Point to, Vector2 scaleTo, float speed, float delay = 0f, TweenCallback onComplete = null, Ease ease = Ease.InQuad)
    {
        var from = transform.localPosition;
        var toPos = to.GetPos();
        float duration = Vector2.Distance(from, toPos) / Point.PointSize.x * speed;

        // The scale tween has no delay or ease, so it starts immediately while the move waits for
        // delay; both share duration.
        transform.DOScale(scaleTo, duration);

        if (onComplete != null)
        {
            transform.DOLocalMove(toPos, duration).SetEase(ease).SetDelay(delay).OnComplete(onComplete);
        }
        else
        {
            transform.DOLocalMove(toPos, duration).SetDelay(delay).SetEase(ease);
        }
    }

    public static void MoveTo(this Transform transform, Point from, Point to, Vector2 scaleTo, float speed, float delay = 0f, TweenCallback onComplete = null, Ease ease = Ease.InQuad)
    {
        var fromPos = from.GetPos();
        var toPos = to.GetPos();
        float duration = Vector2.Distance(fromPos, toPos) / Point.PointSize.x * speed;

        transform.localPosition = fromPos;
        // As in the overload above, the position snaps and scaling begins before the delayed move.
        transform.DOScale(scaleTo, duration);

        if (onComplete != null)
        {
            transform.DOLocalMove(toPos, duration).SetDelay(delay).SetEase(ease).OnComplete(onComplete);
        }
        else
        {
            transform.DOLocalMove(toPos, duration).SetDelay(delay).SetEase(ease);
        }
    }
}
