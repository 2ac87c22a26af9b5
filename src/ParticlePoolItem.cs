/*
 * Pooled particle effect that plays every child ParticleSystem on spawn and returns itself to the
 * pool, either after a timed delay or when its animator finishes its in-then-out run, depending on
 * the inherited despawn type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ParticlePoolItem : BasePoolItem {
    public RxAnimator Anim;

    public List<ParticleSystem> Particles;

    public override void Init() {
        base.Init();
        Check();
        Load();
        // The timed lifetime comes from the first system's duration, so at least one
        // ParticleSystem must exist on this object or its children once Load has run.
        DespawnAfter = Particles[0].main.duration;
    }

    public void Load() {
        Particles = GetComponentsInChildren<ParticleSystem>().ToList();
    }

    public override void Spawn() {
        base.Spawn();
        Particles.ForEach(x => { x.Play(); });
        if (Anim != null) {
            Anim.IO_AnimatorInThenOut().Subscribe(OnAnimComplete);
        }

        if (DespawnType == PoolDespawnType.Time) {
            Invoke("Despawn", DespawnAfter);
        }
    }

    private void Check() {
        if (DespawnType == PoolDespawnType.AnimOut) {
            if (Anim == null) {
                Debug.Log("Error : " + DespawnType + " but Anim is Null");
            }
        }
    }

    void OnAnimComplete(Unit unit) {
        if (DespawnType == PoolDespawnType.AnimOut) {
            Despawn();
        }
    }


    public override void Despawn() {
        base.Despawn();
    }
}
