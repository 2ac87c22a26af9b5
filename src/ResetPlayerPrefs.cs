using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Component exposing an EditorOnly switch in the Inspector.
/// </summary>
public class ResetPlayerPrefs : MonoBehaviour
{
    public bool EditorOnly;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
