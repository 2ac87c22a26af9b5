/*
 * At Start, puts this object's Renderer on the named sorting layer and order; call Render again
 * after changing either field.
 */
using UnityEngine;

public class OverlayRender : MonoBehaviour
{
    public string LayerToPushTo = "Debug";
    public int SortingOrder = 10;

    void Start()
    {
        Render();
    }

    public void Render()
    {
        GetComponent<Renderer>().sortingLayerName = LayerToPushTo;
        GetComponent<Renderer>().sortingOrder = SortingOrder;
    }
}
