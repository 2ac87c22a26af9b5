/*
 * Pooled text popup that shows a string through either a legacy Text or a TextMeshPro label, plays
 * all its animators on spawn, and despawns by timer or once every animator has finished.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class TextPoolItem : BasePoolItem {
    public List<RxAnimator> Anims;

    public Text Text;

    public TextMeshProUGUI TextMesh;

    public override void Init() {
        base.Init();
        Check();
    }

    public override void Spawn() {
        base.Spawn();
        if (Anims != null) {
            // WhenAll emits only after every animator's in-then-out observable has completed, so
            // an AnimOut item despawns with its slowest animation.
            Observable.WhenAll(Anims.Select(x => { return x.IO_AnimatorInThenOut(); }).ToArray()).Subscribe(OnAnimComplete);
        }

        if (DespawnType == PoolDespawnType.Time) {
            Invoke("Despawn", DespawnAfter);
        }
    }

    private void Check() {
        if (DespawnType == PoolDespawnType.AnimOut) {
            if (Anims.Count == 0) {
                Debug.LogError("Error : " + DespawnType + " but Anim is Null");
            }
        }

        if (Text == null && TextMesh == null) {
            Debug.LogError("Texts cannot both null");
        }
    }

    void OnAnimComplete(Unit unit) {
        if (DespawnType == PoolDespawnType.AnimOut) {
            Despawn();
        }
    }

    public void SetText(string text) {
        // The legacy Text wins when both labels are set, and Check reports the case where neither
        // is.
        if (Text != null) {
            Text.text = text;
        } else {
            TextMesh.text = text;
        }
    }


    public override void Despawn() {
        base.Despawn();
    }
}
