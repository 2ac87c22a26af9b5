/*
 * Sets this camera's orthographic size in Awake from the entry in Conditions whose Aspect is
 * nearest the main camera's aspect. NearestCondition runs the same lookup but accepts an entry
 * only within epsilon.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class CameraSizeByResolutionCondition
{
    public float Aspect;
    public float Size;
}

[RequireComponent(typeof(Camera))]
public class CameraSizeByResolution : MonoBehaviour
{
    public List<CameraSizeByResolutionCondition> Conditions;
    public Camera Camera
    {
        get { return GetComponent<Camera>(); }
    }

    private void Awake()
    {
        SetPos();
    }

    void Apply(CameraSizeByResolutionCondition condition)
    {
        GetComponent<Camera>().orthographicSize = condition.Size;
    }

    /// <summary>
    /// Picks the closest entry with no limit, so Conditions needs at least one entry; for aspects
    /// 1.33 and 1.78 and a current 1.6, distances 0.27 and 0.18 pick 1.78.
    /// </summary>
    public void SetPos()
    {
        // The aspect is read from Camera.main, not from the camera this component sizes.
        var currentAspect = Camera.main.aspect;

        CameraSizeByResolutionCondition nearest = Conditions[0];

        for (int i = 1; i < Conditions.Count; i++)
        {
            if (Mathf.Abs(Conditions[i].Aspect - currentAspect) <
                Mathf.Abs(nearest.Aspect - currentAspect))
            {
                nearest = Conditions[i];
            }
        }

        Apply(nearest);
    }


    public CameraSizeByResolutionCondition NearestCondition(float epsilon = 0.001f)
    {
        var currentAspect = Camera.main.aspect;

        if (Conditions.Count == 0)
        {
            return null;
        }

        CameraSizeByResolutionCondition nearest = Conditions[0];

        for (var i = 1; i < Conditions.Count; i++)
        {
            if (Mathf.Abs(Conditions[i].Aspect - currentAspect) <
                Mathf.Abs(nearest.Aspect - currentAspect))
            {
                nearest = Conditions[i];
            }
        }

        if (Mathf.Abs(currentAspect - nearest.Aspect) < epsilon)
        {
            return nearest;
        }
        return null;
    }
}
