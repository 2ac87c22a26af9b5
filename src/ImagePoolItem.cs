/*
 * Pooled UI image whose sprite can be swapped by index and which, on each spawn, runs the
 * in-then-out sequence of every RxAnimator in its list at the same time. With AnimOut it hides
 * itself only once all of those sequences have finished. With Time it hides itself after
 * DespawnAfter seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ImagePoolItem : BasePoolItem {

    public List<RxAnimator> Anims;
    public Image MainImage;
    public List<Sprite> Sprites;

    // Use this for initialization
    public override void Init ()
    {
        base.Init();
        Check();
    }
	
	public void UpdateSprite(int index)
	{
	    // Index must lie within Sprites; with three sprites, index 2 shows the last one.
	    MainImage.sprite = Sprites[index];
	}
	
	#region Despawn Registry

    public override void Spawn()
    {
        base.Spawn();

        if (Anims != null)
        {
            // WhenAll emits only after every animator's sequence completes, so the slowest
            // animator decides when OnAnimComplete runs.
            var rxAnimatorGroup = Observable.WhenAll(Anims.Select(x => x.IO_AnimatorInThenOut()).ToArray());
            rxAnimatorGroup.Subscribe(OnAnimComplete);
        }
        
        // Time and AnimOut can both be set up; whichever fires first hides the item.
        if (DespawnType == PoolDespawnType.Time)
        {
            Invoke(nameof(Despawn), DespawnAfter);
        }
    }

    private void Check()
    {
        if (DespawnType == PoolDespawnType.AnimOut && Anims.Count == 0)
        {
            // Passing gameObject as context lets a click on the log entry select the object that
            // is set up this way.
            Debug.LogError("Error : " + DespawnType + " but Anim is Null", gameObject);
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
        Debug.Log("Despawn");
    }

    #endregion
}
