using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Applies the chosen OnClick behaviour each time the required Button is clicked: Deactive hides
/// the GameObject, and Uninteractable turns off raycasts on the button's target graphic.
/// </summary>
[RequireComponent(typeof(Button))]
public class MiscButton : MonoBehaviour
{
    public OnMiscButtonClick OnClick;

    // Start is called before the first frame update
    private void Start()
    {
        var btn = GetComponent<Button>();
        // OnClick is read inside the listener, so changing it after Start still affects later
        // clicks.
        btn.onClick.AddListener(() =>
        {
            if (OnClick == OnMiscButtonClick.Deactive)
            {
                gameObject.SetActive(false);
            }

            if (OnClick == OnMiscButtonClick.Uninteractable)
            {
                btn.targetGraphic.raycastTarget = false;
            }

            if (OnClick == OnMiscButtonClick.AnimOut)
            {
            }
        });
    }
}
