/*
 * Pooled object that can play its RxAnimator's in-animation each time it spawns. It hides itself
 * when that animation's observable emits (AnimOut) or after DespawnAfter seconds (Time). Init runs
 * the base setup, then only logs a message, and does not stop, when AnimOut is set but no animator
 * is assigned.
 */
using System;
using UnityEngine;
using UniRx;

public class AnimatorPoolItem : BasePoolItem {

    public RxAnimator Anim;
    public Animator MainAnimator;
    
    // Use this for initialization
    public override void Init ()
    {
        base.Init();
        Check();
    }
    
    public override void Spawn()
    {
        base.Spawn();
        
        // With no animator the item only despawns through Time or an outside call.
        if(Anim != null)
            Anim.IO_AnimatorIn().Subscribe(OnAnimComplete);
        
        if (DespawnType == PoolDespawnType.Time)
        {
            // Invoke calls Despawn by name once DespawnAfter seconds have passed.
            Invoke(nameof(Despawn), DespawnAfter);
        }
    }

    private void Check()
    {
        if (DespawnType == PoolDespawnType.AnimOut && Anim == null)
        {
            Debug.Log("Error : " + DespawnType + " but Anim is Null");
        }
    }
    
    private void OnAnimComplete(Unit unit)
    {
        
        if (DespawnType == PoolDespawnType.AnimOut)
        {
            Despawn();
        }
        
    }

    public override void Despawn()
    {
        base.Despawn();
    }
}
