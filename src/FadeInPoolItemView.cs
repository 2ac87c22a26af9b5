using DG.Tweening;
using UnityEngine;

/// <summary>
/// A pooled list item (CategoryView, LevelView) that fades in through its CanvasGroup, one item
/// after another.
/// </summary>
public abstract class FadeInPoolItemView : FenraroPoolItemView
{
    public CanvasGroup CanvasGroup;
    public float FadeTime = 0.3f;

    /// <summary>
    /// Fades the view in after index * delay seconds, so a list appears one item after another.
    /// </summary>
    public void FadeIn(int index, float delay)
    {
        CanvasGroup.DOKill();
        CanvasGroup.alpha = 0;
        CanvasGroup.DOFade(1f, FadeTime).SetDelay(index * delay).SetEase(Ease.OutQuad);
    }

    public override void ResetItem()
    {
        base.ResetItem();
        CanvasGroup.DOKill();
        CanvasGroup.alpha = 1;
    }
}
