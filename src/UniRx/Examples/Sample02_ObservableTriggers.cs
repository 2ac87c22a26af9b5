/*
 * Creates a cube and attaches an update trigger to it. SampleFrame logs "cube" about once every 30
 * frames. Destroying the cube after 3 seconds completes the stream, which logs "destroy".
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace UniRx.Examples
{
    public class Sample02_ObservableTriggers : MonoBehaviour
    {
        // Component lifecycle observation

        void Start()
        {
            // every 30 frame on cube's death.
            var cube = GameObject.CreatePrimitive(PrimitiveType.Cube);

            cube.AddComponent<ObservableUpdateTrigger>()
                .UpdateAsObservable()
                .SampleFrame(30)
                .Subscribe(
                    _ => Debug.Log("cube"),
                    () => Debug.Log("destroy"));

            GameObject.Destroy(cube, 3f);
        }
    }
}
