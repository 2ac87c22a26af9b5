/*
 * Exercises two pooling layers: PoolManager, which spawns image and text items from keyed pools
 * and despawns them either after a set time or once their fade animation has run, and
 * FenraroViewPool, which rents views under a parent and parks returned ones under a store
 * transform. Both tests start from Stage.Fresh and build their prefab assets in code. The manager
 * test advances time with Stage.Wait and checks that an item is reused only after it is despawned
 * and Ready again. The view pool test checks the order in which views come back after ReturnAll
 * and DeactiveAll.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PoolTests
{
    /// <summary>
    /// Empty subclass that gives the generic view pool a concrete component type to pool.
    /// </summary>
    public class SlotView : FenraroPoolItemView
    {
    }

    /// <summary>
    /// Fades 0.2 s in and 0.2 s out, so an AnimOut item with it is expected to be up at 0.3 s and
    /// gone by 0.7 s.
    /// </summary>
    static RxAnimator Fade(GameObject go)
    {
        var anim = go.AddComponent<RxAnimator>();
        anim.FadeIn = anim.FadeOut = true;
        anim.FadeInTime = anim.FadeOutTime = 0.2f;
        return anim;
    }

    [Fact]
    public void PoolManagerDespawnsByTimeOrByAnimationAndRentsReadyItemsAgain()
    {
        Stage.Fresh();
        // Prefab assets: an image gone after 0.5 s, a floating text gone once it has faded in and out.
        var imageAsset = GameObject.CreateAsset("Coin");
        imageAsset.AddComponent<RectTransform>();
        var image = imageAsset.AddComponent<ImagePoolItem>();
        image.MainImage = imageAsset.AddComponent<Image>();
        image.Sprites = new List<Sprite> {Sprite.Placeholder(4, 4, Color.red), Sprite.Placeholder(4, 4, Color.blue)};
        // Time despawn after 0.5 s: the coin must still be active at 0.3 s and inactive and Ready
        // at 0.6 s.
        image.DespawnType = PoolDespawnType.Time;
        image.DespawnAfter = 0.5f;
        var textAsset = GameObject.CreateAsset("Score");
        textAsset.AddComponent<RectTransform>();
        var text = textAsset.AddComponent<TextPoolItem>();
        text.Text = textAsset.AddComponent<Text>();
        text.DespawnType = PoolDespawnType.AnimOut;
        text.Anims = new List<RxAnimator> {Fade(textAsset)};

        var managerGo = Stage.Obj("PoolManager");
        var container = new GameObject("Container", typeof(RectTransform));
        var manager = managerGo.AddComponent<PoolManager>();
        manager.ImagePools.Add(new PoolManager.ImagePool {Key = "Coin", Prefab = image, Container = container.transform});
        manager.TextPools.Add(new PoolManager.TextPool {Key = "Score", Prefab = text, Container = (RectTransform) container.transform});
        manager.CollectionTextPools.Add(new PoolManager.TextCollectionPool {Key = "HUDScore", Prefabs = new List<TextPoolItem> {text}, Container = container.transform});
        managerGo.SetActive(true);

        // The test expects the last argument to pick Sprites[1] and the position to be applied as
        // the local position under the pool's container.
        var coin = manager.SpawnImage("Coin", new Vector3(5, 0, 0), false, 1);
        Assert.True(coin.gameObject.activeSelf && !coin.Ready && coin.transform.parent == container.transform);
        Assert.True(coin.MainImage.sprite == image.Sprites[1] && coin.transform.localPosition == new Vector3(5, 0, 0));
        Stage.Wait(0.3f);
        Assert.True(coin.gameObject.activeSelf);
        Stage.Wait(0.3f);
        Assert.True(!coin.gameObject.activeSelf && coin.Ready);
        // The despawned coin is handed out again; while it is out, the next spawn has to create a
        // second item, so the pool holds 2.
        Assert.Same(coin, manager.SpawnImage("Coin", Vector3.zero));
        Assert.NotSame(coin, manager.SpawnImage("Coin", Vector3.zero));
        Assert.Equal(2, manager.ImagePools[0].Items.Count);

        // Score uses AnimOut, so it stays up through the 0.3 s wait and is gone after 0.7 s in
        // all, once both 0.2 s fades have run.
        var score = manager.SpawnText("Score", "+5", Vector3.zero);
        Assert.Equal("+5", score.Text.text);
        Stage.Wait(0.3f);
        Assert.True(score.gameObject.activeSelf);
        Stage.Wait(0.4f);
        Assert.True(!score.gameObject.activeSelf && score.Ready);
        // Reuse overwrites the old "+5" text with the new one.
        Assert.Same(score, manager.SpawnText("Score", "+7", Vector3.zero));
        Assert.Equal("+7", score.Text.text);

        var here = new GameObject("Star").AddComponent<SpawnTextHere>();
        here.transform.position = new Vector3(3, 4, 0);
        // Expected to spawn exactly one item from the HUDScore collection pool, reading "10", at
        // the spawner's world position (3, 4, 0).
        here.SpawnHere();
        var hud = Assert.Single(manager.CollectionTextPools[0].CollectionOfItems[0]);
        Assert.Equal("10", hud.Text.text);
        Assert.Equal(new Vector3(3, 4, 0), hud.transform.position);
    }

    [Fact]
    public void FenraroViewPoolRentsNamedViewsAndRentsReturnedOnesAgain()
    {
        Stage.Fresh();
        var prefab = GameObject.CreateAsset("Slot").AddComponent<SlotView>();
        var parent = new GameObject("List").transform;
        var store = new GameObject("Store").transform;
        var kept = Stage.Obj("Kept").AddComponent<SlotView>();
        kept.transform.SetParent(parent, false);

        // A view already under the parent is taken into the pool and rented first.
        var pool = new FenraroViewPool<SlotView>(prefab, parent, store, true, "Slot");
        var first = pool.Rent();
        var second = pool.Rent();
        Assert.Same(kept, first);
        Assert.Equal("Slot 1", second.name);
        Assert.True(first.gameObject.activeSelf && second.gameObject.activeSelf && second.transform.parent == parent);
        Assert.Same(second, pool[1]);

        // Returned views are deactivated and moved under store, yet Rent hands them back in the
        // original order and List still counts 2.
        pool.ReturnAll();
        Assert.Empty(pool.ActiveItems);
        Assert.True(!second.gameObject.activeSelf && second.transform.parent == store && second.IsUnused());
        Assert.Same(first, pool.Rent());
        Assert.Same(second, pool.Rent());
        Assert.Equal(2, pool.List.Count);

        // Deactivating them all frees every item, so the next rent is the only active one again.
        pool.DeactiveAll();
        Assert.Same(first, pool.Rent());
        Assert.Same(first, Assert.Single(pool.ActiveItems));
    }
}
