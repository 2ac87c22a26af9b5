/*
 * Asks the pool manager to spawn the text "10" under the key HUDScore at this object's world
 * position.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

public class SpawnTextHere : MonoBehaviour
{
    public void SpawnHere()
    {
        PoolManager.Instance.SpawnText("HUDScore", 0, "10", transform.position, true);
    }
}
