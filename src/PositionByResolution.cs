/*
 * Sets this RectTransform's anchored position in Awake from the first entry in Conditions whose
 * comparison against the main camera aspect holds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class PositionByResolutionCondition
{
    public float Aspect;
    /// <summary>
    /// Condition chooses how the current aspect is compared with Aspect.
    /// </summary>
    public MyEnumCondition Condition;
    public Vector3 AnchoredPosition;
}

public class PositionByResolution : MonoBehaviour
{
    public List<PositionByResolutionCondition> Conditions;

    private void Awake()
    {
        SetPos();
    }

    public void SetPos()
    {
        Debug.Log(Camera.main.aspect);
        // Needs a RectTransform on this object.
        RectTransform r = GetComponent<RectTransform>();

        var currentAspect = Camera.main.aspect;

        // Order matters because the loop stops at the first match: with Less 1.5 followed by Less
        // 2.0, an aspect of 1.3 takes the first entry. If nothing matches, the position is left as
        // it was.
        for (var i = 0; i < Conditions.Count; i++)
        {
            PositionByResolutionCondition c = Conditions[i];


            if (c.Condition == MyEnumCondition.Less && currentAspect < c.Aspect)
            {
                r.anchoredPosition = c.AnchoredPosition;
                break;
            }

            if (c.Condition == MyEnumCondition.LessOrEqual)
            {
                Debug.Log(currentAspect <= c.Aspect);
                if (currentAspect <= c.Aspect)
                {
                    r.anchoredPosition = c.AnchoredPosition;
                    break;
                }

            }

            if (c.Condition == MyEnumCondition.Equal)
            {
                // Comparing against double.Epsilon makes Equal an exact match in practice.
                if (Math.Abs(currentAspect - c.Aspect) < double.Epsilon)
                {
                    r.anchoredPosition = c.AnchoredPosition;
                    break;
                }
            }

            if (c.Condition == MyEnumCondition.GreaterOrEqual)
            {
                if (currentAspect >= c.Aspect)
                {
                    r.anchoredPosition = c.AnchoredPosition;
                    break;
                }

            }

            if (c.Condition == MyEnumCondition.Greater)
            {
                if (currentAspect > c.Aspect)
                {
                    r.anchoredPosition = c.AnchoredPosition;
                    break;
                }
            }
        }
    }
}
