/*
 * One guide dot: StartItem shows it at a local position and fades it to transparent over the given
 * time, after which Disable hides it so GuideLine can reuse it.
 */
using DG.Tweening;
using UnityEngine;

public class GuideLineItem : MonoBehaviour
{
    public SpriteRenderer Renderer;
    public bool Busy;

    void Awake()
    {
        ResetItem();
    }

    public void StartItem(Vector3 pos, float time, float delay)
    {
        gameObject.SetActive(true);
        Renderer.color = Color.white;
        transform.localPosition = pos;
        Busy = true;
        Renderer.DOFade(0, time).SetLoops(1, LoopType.Yoyo).OnComplete(Disable).SetDelay(delay);
    }

    public void ResetItem()
    {
        Renderer.color = Color.white;
        transform.DOKill();
        Busy = false;
    }

    public void Disable()
    {
        ResetItem();
        gameObject.SetActive(false);
    }
}
