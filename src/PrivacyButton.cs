using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Requires a Button on the same GameObject; clicking it opens Url.
/// </summary>
public class PrivacyButton : MonoBehaviour
{
    public string Url;
    // Start is called before the first frame update
    void Start()
    {
        var btn = GetComponent<Button>();
        btn.onClick.AddListener(() =>
        {
            Application.OpenURL(Url);
        });

    }

}
