/*
 * Hides chosen slots of the Spine SkeletonGraphic on the same object by making them transparent
 * black. Hide first sets every slot to opaque white and then clears the listed indexes. With
 * Reverse set, Hide only restores the listed slots to white. HideAll clears every slot.
 */
using Spine.Unity;
using UnityEngine;
[RequireComponent(typeof(SkeletonGraphic))]
public class SkeletonHide : MonoBehaviour
{
    protected SkeletonGraphic Skeleton;

    public int[] HideIndexes;
    public bool Reverse;
    // Start is called before the first frame update
    void Awake()
    {
        Skeleton = GetComponent<SkeletonGraphic>();
    }

    public void Hide()
    {
        if (!Reverse)
        {
            Skeleton.Skeleton.Slots.ForEach(x => x.SetColor(new Color(1, 1, 1, 1)));

            for (int i = 0; i < HideIndexes.Length; i++)
            {
                // Each entry in HideIndexes must be below the skeleton's slot count, because it
                // indexes Slots.Items directly.
                Skeleton.Skeleton.Slots.Items[HideIndexes[i]].SetColor(new Color(0, 0, 0, 0));
            }
        }
        else
        {
            for (int i = 0; i < HideIndexes.Length; i++)
            {
                Skeleton.Skeleton.Slots.Items[HideIndexes[i]].SetColor(new Color(1, 1, 1, 1));
            }
        }
    }

    public void HideAll()
    {
        Skeleton.Skeleton.Slots.ForEach(x => x.SetColor(new Color(0, 0, 0, 0)));
    }
}
