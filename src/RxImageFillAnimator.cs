/*
 * Animates an Image's fillAmount from 0 to 1, or from 1 to 0 when Reverse is set, over FillTime
 * seconds after DelayBefore, then waits DelayAfter. ResetAnimation puts the fill at its start
 * value; there is no out pass, and DoAnimate_InThenOut runs only the in pass.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class RxImageFillAnimator : BaseRxAnimator
{
    private Image _image;

    public float DelayBefore;

    public float FillTime = 3f;

    public float DelayAfter;

    protected override void Register()
    {
        base.Register();
        _image = GetComponent<Image>();
    }

    public override bool HasOut()
    {
        return false;
    }

    public override bool HasIn()
    {
        return true;
    }

    public override void ResetAnimation(bool setActive = false)
    {
        base.ResetAnimation(setActive);
        // Looked up here too, because a reset can come before Register.
        if (_image == null)
        {
            _image = GetComponent<Image>();
        }

        _image.fillAmount = (Reverse ? 1 : 0);
        State = RxAnimatorState.Reset;
    }

    public override IEnumerator DoAnimate_In()
    {
        // The fill is not set to its start here; during DelayBefore the image keeps whatever a
        // reset or an earlier pass left.
        yield return new WaitForSeconds(DelayBefore);
        float from = (Reverse ? 1 : 0);
        float to = (Reverse ? 0 : 1);
        float t = 0f;
        while (t < FillTime)
        {
            t += Time.deltaTime;
            _image.fillAmount = Mathf.Lerp(from, to, t / FillTime);
            yield return new WaitForEndOfFrame();
        }

        // Mathf.Lerp clamps the factor, so an overshoot such as t 3.02 with FillTime 3 still ends
        // exactly on the target.
        _image.fillAmount = Mathf.Lerp(from, to, t / FillTime);
        yield return new WaitForSeconds(DelayAfter);
    }

    public override IEnumerator DoAnimate_Out()
    {
        yield return null;
    }

    public override IEnumerator DoAnimate_InThenOut()
    {
        yield return DoAnimate_In();
    }
}
