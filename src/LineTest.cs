/*
 * Empty component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class LineTest : MonoBehaviour
{
    void Start()
    {
                
    }

    void Update()
    {
        
    }
}
