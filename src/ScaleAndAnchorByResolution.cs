/*
 * Sets this RectTransform's scale in Awake from the entry whose Aspect is nearest the main
 * camera's aspect, and when Anchor is set also resets its anchored position to zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ScaleAndAnchorByResolutionCondition
{
    public float Aspect;
    public Vector3 Scale;
}

[RequireComponent(typeof(RectTransform))]
public class ScaleAndAnchorByResolution : MonoBehaviour
{
    public List<ScaleAndAnchorByResolutionCondition> Conditions;
    public bool Anchor = true;

    private void Awake()
    {
        SetPos();
    }

    void Apply(ScaleAndAnchorByResolutionCondition condition)
    {
        GetComponent<RectTransform>().localScale = condition.Scale;
        if (Anchor)
        {
            GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        }
    }


    public void SetPos()
    {
        // An epsilon of 1 accepts the nearest entry only when it lies within 1.0 of the current
        // aspect; at aspect 0.5 with a single entry of 2.0, the distance of 1.5 gives null.
        Apply(NearestCondition(1f));
    }


    public ScaleAndAnchorByResolutionCondition NearestCondition(float epsilon = 0.001f)
    {
        var currentAspect = Camera.main.aspect;

        if (Conditions.Count == 0)
        {
            return null;
        }

        ScaleAndAnchorByResolutionCondition nearest = Conditions[0];

        for (var i = 1; i < Conditions.Count; i++)
        {
            if (Mathf.Abs(Conditions[i].Aspect - currentAspect) <
                Mathf.Abs(nearest.Aspect - currentAspect))
            {
                nearest = Conditions[i];
            }
        }

        // The strict comparison rejects a distance exactly equal to epsilon.
        if (Mathf.Abs(currentAspect - nearest.Aspect) < epsilon)
        {
            return nearest;
        }
        return null;
    }
}
