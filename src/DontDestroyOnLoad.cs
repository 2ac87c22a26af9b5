using UnityEngine;

public class DontDestroyOnload : MonoBehaviour
{
    private void Awake()
    {
        // Passing the component still preserves its GameObject across scene loads.
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
