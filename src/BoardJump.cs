/*
 * Launches every active Jump under Parent using this component's shared direction range, rotation,
 * smoothing and gravity, or resets them all.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoardJump : MonoBehaviour
{
    public Transform Parent;
    public Vector3 DirectionRandomFrom;
    public Vector3 DirectionRandomTo;
    public Vector3 RotationDirection;
    public float SmoothTime;
    public float Gravity = 1f;

    public void Jump(IEnumerable<Jump> list)
    {
        foreach (Jump jump in list)
        {
            // Inactive jumps are skipped; each active one is reset before its settings are
            // overwritten, then MakeJump is called with 10.
            if (jump.gameObject.activeInHierarchy)
            {
                jump.ResetJump();
                jump.DirectionRandomFrom = DirectionRandomFrom;
                jump.DirectionRandomTo = DirectionRandomTo;
                jump.Gravity = this.Gravity;
                jump.RotationDirection = RotationDirection;
                jump.SmoothTime = SmoothTime;
                jump.MakeJump(10);
            }
        }
    }

    public void TestJump()
    {
        // GetComponentsInChildren without includeInactive leaves out inactive children.
        Jump(Parent.GetComponentsInChildren<Jump>());
    }

    public void ResetJump()
    {
        Jump[] jumps = Parent.GetComponentsInChildren<Jump>();
        foreach (Jump jump in jumps)
        {
            jump.ResetJump();
        }
    }
}
