/*
 * Draws a dotted guide by blinking pooled GuideLineItem objects at a list of points, one after
 * another. Items already under Container are gathered and hidden in Awake, and GetAnItem reuses a
 * hidden one or adds a new instance to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class GuideLine : MonoBehaviour
{
    public Transform Container;
    public GuideLineItem ItemPrefab;
    public float BlinkTime = 0.2f;
    public float ItemSpeed = 0.2f;
    List<GuideLineItem> _items;
    private System.IDisposable _disposable;

    void Awake()
    {
        _items = new List<GuideLineItem>();
        for (int i = 0; i < Container.childCount; i++)
        {
            GuideLineItem item = Container.GetChild(i).GetComponent<GuideLineItem>();
            if (item != null)
            {
                item.Disable();
                _items.Add(item);
            }
        }
    }

    public void StopLine()
    {
        _disposable.Dispose();
    }

    public System.IDisposable DrawLine(List<Vector3> points)
    {
        _disposable =
            UniRx.Observable.FromCoroutine(() => DoDrawLine(points)).Subscribe();
        return _disposable;
    }

    /// <summary>
    /// Returns the draw time of ItemSpeed per point, so 5 points at 0.2 take 1 second.
    /// </summary>
    public float DrawLine2(List<Vector3> points)
    {
        _disposable =
            UniRx.Observable.FromCoroutine(() => DoDrawLine(points)).Subscribe();
        return points.Count * ItemSpeed;
    }

    public IEnumerator DoDrawLine(List<Vector3> points)
    {
        for (int i = 0; i < points.Count; i++)
        {
            GuideLineItem item = GetAnItem();
            // Points are local positions under Container, because StartItem sets localPosition.
            item.StartItem(points[i], BlinkTime, 0);
            yield return new WaitForSeconds(ItemSpeed);
        }
    }

    GuideLineItem GetAnItem()
    {
        for (int i = 0; i < _items.Count; i++)
        {
            GuideLineItem item = _items[i];
            // An item counts as free once it is inactive, which is the state Disable leaves it in
            // when its fade completes.
            if (!item.gameObject.activeSelf)
            {
                item.ResetItem();
                return item;
            }
        }

        GuideLineItem a = Instantiate(ItemPrefab);
        a.transform.SetParent(Container, false);
        _items.Add(a);
        return a;
    }
}
