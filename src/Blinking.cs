using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Blinking : MonoBehaviour
{
    public float StartAlpha;

    public float FadeTo;

    public float Delay;

    public float Time;

    public LoopType LoopType = LoopType.Yoyo;

    // Start is called before the first frame update
    private void Start()
    {
        var image = GetComponent<Image>();
        var startAlpha = image.color.Fade(StartAlpha);
        image.color = startAlpha;
        var endAlpha = image.color.Fade(FadeTo);
        // Loops of -1 run endlessly; the fade goes to FadeTo alpha, and the delay precedes the
        // first cycle.
        image.DOColor(endAlpha, Time).SetLoops(-1, LoopType).SetDelay(Delay);
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
