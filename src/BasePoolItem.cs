/*
 * Base for pooled scene objects: Spawn shows the object and marks it in use, and Despawn hides it
 * and marks it Ready for reuse.
 */
using UnityEngine;

public abstract class BasePoolItem : MonoBehaviour {

    [HideInInspector] public bool Ready = false;

    public PoolDespawnType DespawnType;
    public float DespawnAfter;

    // Use this for initialization
    public virtual void Init()
    {
    }

    public virtual void Spawn()
    {
        gameObject.SetActive(true);
        Ready = false;
    }

    public virtual void Despawn()
    {
        gameObject.SetActive(false);
        Ready = true;
    }
    
}
