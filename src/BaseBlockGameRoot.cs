/*
 * Base for block games that turns left-mouse input during the Playing state into a pick, drag and
 * drop sequence over 2D colliders. A press raycasts for a view and hands it to HitView, the hook
 * where SelectedView can be set; drag and drop only proceed while SelectedView is non-null. Once
 * the pointer moves past a small threshold BeginDrag runs, DragParent follows the pointer, and the
 * board cell under it is reported through DragOn and finally DropOn. On release, EndDrag runs if a
 * view is selected, then AfterMouseButtonUp, and then the selection and drag flag are reset.
 */
using ObvoTra.Kernel;
using UnityEngine;

public abstract class BaseBlockGameRoot : BaseGameRoot
{
    public Transform BoardParent;
    public Transform DragParent;

    [HideInInspector]
    public FenraroView SelectedView;
    /// <summary>
    /// Added to the grab offset, so a dragged object is shown shifted by this amount (one unit up
    /// by default) from where it was picked.
    /// </summary>
    public Vector3 OffsetDrag = new Vector3(0, 1, 0);

    private Vector3 _screenPoint;
    private Vector3 _offset;
    private Vector3 _mouseDown;
    /// <summary>
    /// Last cell passed to DragOn; reset to null on a new press and on drop.
    /// </summary>
    private Point _dragOn;

    protected bool IsDragging;

    public virtual void Update()
    {
        if (State.Value == GameState.Playing)
        {
            if (Input.GetMouseButtonDown(0))
            {
                OnMouseButtonDown();
            }
            if (Input.GetMouseButton(0))
            {
                OnMouseButtonDrag();
            }
            if (Input.GetMouseButtonUp(0))
            {
                OnMouseButtonUp();
            }
        }
    }

    public virtual void OnMouseButtonDown()
    {
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        var hit = RayCast<FenraroView>(ray.origin);
        if (hit != null)
        {
            HitView(hit);
            IsDragging = false;
            _dragOn = null;
            // Keeps the view's screen depth so later pointer positions convert to world points on
            // the same plane as the view.
            _screenPoint = Camera.main.WorldToScreenPoint(hit.transform.position);
            _mouseDown = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _screenPoint.z);
            // Offset from the pointer's world point to the view, so the view keeps its grab
            // position instead of snapping its centre to the pointer.
            _offset = hit.transform.position - Camera.main.ScreenToWorldPoint(_mouseDown) + OffsetDrag;
        }
    }
    public virtual void OnMouseButtonDrag()
    {
        if (SelectedView != null)
        {
            if (!IsDragging)
            {
                var dis = (new Vector2(Input.mousePosition.x, Input.mousePosition.y) - new Vector2(_mouseDown.x, _mouseDown.y)).magnitude;
                // Measured in screen pixels: any movement over 0.1 px starts a drag, and a press
                // without movement stays a tap.
                if (dis > 0.1f)
                {
                    IsDragging = true;
                    BeginDrag();
                }
            }
            if (IsDragging)
            {
                var curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _screenPoint.z);
                var curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + _offset;
                DragParent.transform.position = curPosition;
                var point = RelativePointOfDrag();
                DragOn(point);
            }

        }

    }
    public virtual void OnMouseButtonUp()
    {
        if (SelectedView != null)
        {
            if (IsDragging)
            {
                var curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _screenPoint.z);
                var curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + _offset;
                DragParent.transform.position = curPosition;
                var point = RelativePointOfDrag();
                DropOn(point);
            }

            // EndDrag is told whether a drag really happened, so a subclass can treat a tap
            // differently from a drop.
            EndDrag(IsDragging);
        }
        AfterMouseButtonUp();
        IsDragging = false;
        SelectedView = null;
    }
    public virtual void AfterMouseButtonUp()
    {
    }

    public Point RelativePointOfDrag()
    {
        var localPos = BoardParent.InverseTransformPoint(DragParent.transform.position);

        // Adding 0.5 before flooring rounds to the nearest cell. With PointSize 1, local x 2.4
        // gives floor(2.9) = 2 and 2.6 gives floor(3.1) = 3.
        var point = new Point(Mathf.FloorToInt((localPos.x + 0.5f) / Point.PointSize.x), Mathf.FloorToInt((localPos.y + 0.5f) / Point.PointSize.y));
        return point;
    }

    public virtual void HitView(FenraroView view)
    {
    }
    public virtual void BeginDrag()
    {
    }
    public virtual void EndDrag(bool isDrag)
    {
    }
    public virtual void DragOn(Point point)
    {
        if (!point.Equals(_dragOn))
        {
            _dragOn = point;
        }
    }
    public virtual void DropOn(Point point)
    {
        _dragOn = null;
    }

    /// <summary>
    /// Returns the first hit, in RaycastAll order, whose GameObject has a T and passes the optional
    /// predicate, or null if none does.
    /// </summary>
    protected T RayCast<T>(Vector3 position, System.Func<T, bool> predicate = null) where T : class
    {
        var hitObjects = Physics2D.RaycastAll(position, new Vector3(0, 0, 1), Mathf.Infinity);
        foreach (var hit in hitObjects)
        {
            var obj = hit.collider.gameObject.GetComponent<T>();
            if (obj != null)
            {
                if (predicate == null || predicate(obj))
                {
                    return obj;
                }
            }
        }
        return null;
    }
}
