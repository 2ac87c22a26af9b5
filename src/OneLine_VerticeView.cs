using UniRx;
using UnityEngine;

/// <summary>
/// A vertex of the board. Its CircleCollider2D is what the drag raycast hits; Index is its place in
/// the level's vertex list (what moves, edges and solutions refer to), Id its name in the level data.
/// </summary>
[RequireComponent(typeof(CircleCollider2D))]
public class OneLine_VerticeView : FenraroPoolItemView
{
    public IntReactiveProperty Index = new IntReactiveProperty();
    public StringReactiveProperty Id = new StringReactiveProperty();
    public Point Point;
    public BoolReactiveProperty IsLast = new BoolReactiveProperty();

    /// <summary>
    /// The vertex art and its sprite for each colour index (the same indices as the edges' and the
    /// drag line's sprites).
    /// </summary>
    public SpriteRenderer Renderer;
    public Sprite[] Sprites;

    /// <summary>
    /// Shown while this vertex is the end of the drawn path.
    /// </summary>
    public GameObject LastIndicator;

    public BaseRxAnimator AppearAnimator;
    public BaseRxAnimator WavingAnimator;

    protected override void Register()
    {
        base.Register();
        IsLast.Subscribe(last =>
        {
            if (LastIndicator != null)
            {
                LastIndicator.SetActive(last);
            }
        });
    }

    /// <summary>
    /// Places the vertex at the point's local position and takes the sprite of that colour.
    /// </summary>
    public void Set(Point point, int colorIndex)
    {
        Point = point;
        transform.localPosition = point.GetPos();

        if (Renderer != null && Sprites != null && Sprites.Length > 0)
        {
            Renderer.sprite = Sprites[Mathf.Abs(colorIndex) % Sprites.Length];
        }
    }

    public void Appear()
    {
        if (AppearAnimator != null)
        {
            AppearAnimator.IO_AnimatorIn().Subscribe();
        }
    }

    /// <summary>
    /// A short pulse when the path reaches this vertex, and on the win.
    /// </summary>
    public void Waving()
    {
        if (WavingAnimator != null)
        {
            WavingAnimator.IO_AnimatorInThenOut().Subscribe();
        }
    }

    public override void ResetItem()
    {
        base.ResetItem();
        IsLast.Value = false;
    }
}
