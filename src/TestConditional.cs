/*
 * Sample fields tagged with ConditionalField, one keyed to a bool and one to two enum values.
 */
using UnityEngine;

public class TestConditional : MonoBehaviour
{
    public bool WanderAround;

    [ConditionalField("WanderAround", null)]
    public float WanderDistance = 5f;

    public AIState NextState;

    [ConditionalField("NextState", new object[] { AIState.Idle, AIState.Play })]
    public float IdleTime = 5f;
}
