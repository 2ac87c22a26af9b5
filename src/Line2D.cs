/*
 * Draws a segment from three sprites: a start cap, a stretched body and an end cap. LineTo reads
 * the start cap's current position, so the start must be placed first, as SetPosByPoint and
 * SetByCustom do.
 */
using UnityEngine;

public class Line2D : MonoBehaviour
{
    public SpriteRenderer Start;
    public SpriteRenderer Line;
    public SpriteRenderer End;

    public Point From;
    public Point To;

    public float LineWidth = 1;

    public Vector3 CustomPosition;

    public void SetPosByPoint()
    {
        Start.transform.localPosition = From.GetPos();
        LineTo(To.GetPos());
    }

    public void SetStart(Vector3 startLocalPosition)
    {
        Start.transform.localPosition = startLocalPosition;
    }

    public void SetColor(Color color)
    {
        Start.color = color;
        Line.color = color;
        End.color = color;
    }

    public void LineTo(Vector3 toLocalPosition)
    {
        End.transform.localPosition = toLocalPosition;
        Vector3 differenceVector = Start.transform.localPosition - End.transform.localPosition;

        Line.transform.localPosition = Start.transform.localPosition;
        Line.transform.localEulerAngles = differenceVector.Angle();
        // The stretch is the length in units times 100 over the sprite width in pixels: a length
        // of 2 with a 50-pixel-wide sprite gives an x scale of 4.
        Line.transform.localScale = new Vector3(differenceVector.magnitude * (100f / Line.sprite.rect.width), LineWidth, 1f);

        // Both caps scale uniformly with LineWidth, matching the body's y scale.
        Start.transform.localScale = new Vector3(LineWidth, LineWidth, LineWidth);
        End.transform.localScale = new Vector3(LineWidth, LineWidth, LineWidth);
    }

    public void SetByCustom()
    {
        Start.transform.localPosition = From.GetPos();
        LineTo(CustomPosition);
    }
}
