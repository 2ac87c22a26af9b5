/*
 * Shows the configured popup through PopupManager.Instance each time the Button on the same object
 * is clicked; the listener is added in Start.
 */
using ObvoTra;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof (Button))]
public class ShowPopupButton : MonoBehaviour
{
    public PopupEnum PopupEnum;
    public bool IsToggle;

    // Use this for initialization
    private void Start()
    {
        this.GetComponent<Button>().onClick.AddListener(() =>
        {
            PopupManager.Instance.ShowPopup(PopupEnum);
        });
    }
}
