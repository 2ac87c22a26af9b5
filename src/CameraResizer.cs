/*
 * Scales the orthographic camera size and the background objects in proportion to board size,
 * relative to InitBoardSize.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public class CameraResizer : MonoBehaviour
{
    public Camera Camera;
    public int InitBoardSize = 4;
    public List<Transform> BgObjects;
    float _initCameraSize;
    List<Vector3> _bgObjectInitScales;
    private bool _init;

    private void Awake()
    {
    }


    public void SetSize(int boardSize)
    {
        // The original size and scales are captured once, on the first call, so later calls scale
        // from them instead of compounding.
        if (!_init)
        {
            _initCameraSize = Camera.orthographicSize;
            _bgObjectInitScales = BgObjects.Select(x => x.localScale).ToList();
            _init = true;
        }

        // Float math avoids integer division: boardSize 6 with InitBoardSize 4 gives 1.5, turning
        // size 5 into 7.5.
        var ratio = boardSize * 1.0f / InitBoardSize;
        Camera.orthographicSize = _initCameraSize * ratio;
        for (int i = 0; i < BgObjects.Count; i++)
        {
            BgObjects[i].localScale = _bgObjectInitScales[i] * ratio;
        }
    }
}
