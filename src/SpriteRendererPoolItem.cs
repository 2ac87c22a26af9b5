/*
 * Pooled sprite item that starts its animator's in-then-out sequence on spawn and despawns either
 * after DespawnAfter seconds or when that sequence completes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SpriteRendererPoolItem : BasePoolItem {
    public RxAnimator Anim;
    public SpriteRenderer MainSpriteRenderer;
    public List<Sprite> Sprites;

    public override void Init() {
        base.Init();
        Check();
    }


    public override void Spawn() {
        base.Spawn();
        if (Anim != null) {
            Anim.IO_AnimatorInThenOut().Subscribe(OnAnimComplete);
        }

        if (DespawnType == PoolDespawnType.Time) {
            // Unlike the particle item, nothing here computes DespawnAfter, so the timed delay
            // uses whatever value the base class or inspector holds.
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
