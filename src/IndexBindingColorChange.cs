/*
 * Applies the color at the received index to every listed Image, SpriteRenderer and Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class IndexBindingColorChange : BaseIndexBindingAction
{
    public Color[] Colors;

    public Image[] TargetImages;
    public SpriteRenderer[] TargetRenderers;
    public Text[] TargetTexts;


    public override void OnChanged(int index)
    {
        // An index outside the array is ignored: with three colors, index 3 or -1 changes nothing.
        if (index >= 0 && index < Colors.Length)
        {
            foreach (var img in TargetImages)
            {
                img.color = Colors[index];
            }

            foreach (var sr in TargetRenderers)
            {
                sr.color = Colors[index];
            }

            foreach (var text in TargetTexts)
            {
                text.color = Colors[index];
            }
        }
    }
}
