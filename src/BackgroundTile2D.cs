using UnityEngine;

/// <summary>
/// Holds the renderer whose sprite the board assigns.
/// </summary>
public class BackgroundTile2D : MonoBehaviour
{
    public SpriteRenderer Renderer;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
