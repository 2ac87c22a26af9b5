/*
 * Keeps keyed pools of reusable UI and scene objects so callers can take an idle instance instead
 * of creating a new one each time. Each pool pairs a key with a prefab (single pools) or with a
 * list of prefabs picked by index (collection pools), plus a Container transform that receives new
 * instances. A Spawn method looks up a pool by key, checks the prefab's exact type, takes the
 * first item flagged Ready or instantiates and registers a new one, then calls Spawn on it and
 * places it. Pools only grow: an instance made here stays in its list and is reused once it
 * reports Ready again. Collection pools need Init, run in Awake, before any index lookup.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools are configured in the Inspector through the serializable nested classes below; the public
/// lists are read at runtime by key and never reordered here.
/// </summary>
public class PoolManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if several PoolManager components exist, the last one to run Awake wins, and
    /// code that reads this before that Awake gets null.
    /// </summary>
    public static PoolManager Instance;

    /// <summary>
    /// Each single pool's Items list is created by its field initializer, so these pools need no
    /// setup before their first Spawn or Rent call.
    /// </summary>
    [Header("Singer Pool")]
    public List<ParticlePool> ParticlePools;
    public List<ImagePool> ImagePools;
    public List<TextPool> TextPools;
    public List<SpriteRendererPool> SpriteRendererPools; 
    public List<AnimPool> AnimPools;
    public List<Pool> OtherPools;
    


    /// <summary>
    /// Collection pools hold one instance list per prefab; those lists exist only after Init, which
    /// Awake calls for every entry in these six lists.
    /// </summary>
    [Header("Collection Pool")]
    public List<ParticleCollectionPool> CollectionParticlePools;
    public List<ImageCollectionPool> CollectionImagePools;
    public List<TextCollectionPool> CollectionTextPools;
    public List<SpriteRendererCollectionPool> CollectionSpriteRendererPools;
    public List<AnimatorCollectionPool> CollectionAnimatorPools;
    public List<CollectionPool> OtherCollectionPools;
    /// <summary>
    /// Builds the per-prefab item lists of every collection pool. Any index-based Spawn or Rent
    /// before this runs hits a null CollectionOfItems and throws.
    /// </summary>
    private void Awake()
    {
        Instance = this; 
        // Init replaces CollectionOfItems with fresh empty lists, so instances created before a
        // repeated call would drop out of the pool and be left alive.
        this.CollectionParticlePools.ForEach((ParticleCollectionPool x) => {
            x.Init();
        });

        this.CollectionImagePools.ForEach((ImageCollectionPool x) => {
            x.Init();
        });

        this.CollectionTextPools.ForEach((TextCollectionPool x) => {
            x.Init();
        });

        this.CollectionSpriteRendererPools.ForEach((SpriteRendererCollectionPool x) => {
            x.Init();
        });

        this.CollectionAnimatorPools.ForEach((AnimatorCollectionPool x) => {
            x.Init();
        });


        this.OtherCollectionPools.ForEach((CollectionPool x) => {
            x.Init();
        });
    }

    /// <summary>
    /// Single-pool image spawn. With SpawnImage("k", pos) or SpawnImage("k", pos, true) this
    /// overload is chosen; SpawnImage("k", pos, 2) picks the index overload below, because an int
    /// cannot convert to bool.
    /// </summary>
    public ImagePoolItem SpawnImage(string itemKey, Vector3 position, bool worldPositionStays = false, int spriteIndex = -1)
    {
        // List.Find returns the first pool whose Key matches, so if two entries share a key the
        // later one is never used.
        var pool = this.ImagePools.Find((ImagePool x) => { return x.Key == itemKey; });

        if (pool == null)
        {
            // Callers must handle a null result for an unknown key; no exception is raised.
            Debug.Log("Key not found in pool list");
            return null;
        }
        else if (pool.Prefab.GetType() != typeof(ImagePoolItem))
        {
            Debug.Log(itemKey + " pool item is not Text");
            return null;
        }

        // Exact GetType comparison above means a prefab whose runtime type is a subclass of
        // ImagePoolItem is rejected and null is returned.
        ImagePoolItem rentedItem = null;

        // Linear scan in list order: the earliest Ready instance is reused, so cost grows with the
        // number of instances ever created for this pool.
        for (int i = 0; i < pool.Items.Count; i++)
        {
            if (pool.Items[i].Ready)
            {
                rentedItem = pool.Items[i];
                break;
            }
        }

        // No Ready item, for example all three existing items in use, so a fourth instance is
        // created and appended; the list never shrinks.
        if (rentedItem == null)
        {
            rentedItem = Instantiate(pool.Prefab);
            // Passing false keeps the prefab's local transform values relative to Container rather
            // than preserving its world placement.
            rentedItem.transform.SetParent(pool.Container, false);
            pool.Items.Add(rentedItem);
            // Init runs once per instance, right after creation; reused items skip it and go
            // straight to Spawn.
            rentedItem.Init();
        }

        // Spawn is called on both reused and new items, before the sprite and position are
        // applied.
        rentedItem.Spawn();

        // The default of -1 leaves the current sprite alone; a non-negative index must be within
        // the item's Sprites list or the indexer throws.
        if (spriteIndex >= 0)
        {
            rentedItem.MainImage.sprite = rentedItem.Sprites[spriteIndex];
        }

        // When true the position is in world space; otherwise it is local to the item's parent,
        // which is Container for instances created here.
        if (worldPositionStays)
        {
            rentedItem.transform.position = position;
        }
        else
        {
            rentedItem.transform.localPosition = position;
        }


        return rentedItem;
    }

    /// <summary>
    /// Collection-pool image spawn: index selects both the prefab in Prefabs and the matching
    /// instance list in CollectionOfItems, so the two lists must stay parallel.
    /// </summary>
    public ImagePoolItem SpawnImage(string itemKey, Vector3 position, int index,  bool worldPositionStays = false)
    {
        var pool = this.CollectionImagePools.Find((ImageCollectionPool x) => { return x.Key == itemKey; });

        if (pool == null)
        {
            Debug.Log("Key " + itemKey + " not found in pool list");
            return null;
        }

        // An index outside Prefabs throws ArgumentOutOfRangeException instead of returning null
        // like the key check does.
        var prefab = pool.Prefabs[index];

        if (prefab.GetType() != typeof(ImagePoolItem))
        {
            Debug.Log(itemKey + " pool item is not Text");
            return null;
        }

        ImagePoolItem rentedItem = null;

        // This list is the pool's own, so adding to it below registers the new instance for later
        // reuse at the same index.
        var poolItems = pool.CollectionOfItems[index];

        for (int i = 0; i < poolItems.Count; i++)
        {
            if (poolItems[i].Ready)
            {
                rentedItem = poolItems[i];
                break;
            }
        }

        // New instances from every prefab index share one Container.
        if (rentedItem == null)
        {
            rentedItem = Instantiate(prefab);
            rentedItem.transform.SetParent(pool.Container, false);
            poolItems.Add(rentedItem);
            rentedItem.Init();
        }

        rentedItem.Spawn();


        if (worldPositionStays)
        {
            rentedItem.transform.position = position;
        }
        else
        {
            rentedItem.transform.localPosition = position;
        }

        return rentedItem;
    }

    /// <summary>
    /// Unlike the image spawn, this path takes no sprite index and applies the message to every
    /// rented item, reused or new.
    /// </summary>
    public TextPoolItem SpawnText(string itemKey, string message, Vector3 position, bool worldPositionStays = false)
    {
        var pool = this.TextPools.Find((TextPool x) => { return x.Key == itemKey; });

        if (pool == null)
        {
            Debug.Log(itemKey + "Key not found in pool list");
            return null;
        }
        else if (pool.Prefab.GetType() != typeof(TextPoolItem))
        {
            Debug.Log(itemKey + " pool item is not Text");
            return null;
        }

        TextPoolItem rentedItem = null;

        for (int i = 0; i < pool.Items.Count; i++)
        {
            if (pool.Items[i].Ready)
            {
                rentedItem = pool.Items[i];
                break;
            }
        }

        if (rentedItem == null)
        {
            rentedItem = Instantiate(pool.Prefab);
            rentedItem.transform.SetParent(pool.Container, false);
            pool.Items.Add(rentedItem);
            rentedItem.Init();
        }

        rentedItem.Spawn();
        // The text is set after Spawn, so anything Spawn resets on the item does not overwrite the
        // message.
        rentedItem.SetText(message);

     

        if (worldPositionStays)
        {
            rentedItem.transform.position = position;
        }
        else
        {
            rentedItem.transform.localPosition = position;
        }

        return rentedItem;
    }

    /// <summary>
    /// Index comes before the message here, so SpawnText("k", 0, "hi", pos) selects the collection
    /// pool and SpawnText("k", "hi", pos) the single pool.
    /// </summary>
    public TextPoolItem SpawnText(string itemKey, int index, string message,  Vector3 position, bool worldPositionStays = false)
    {
        var pool = this.CollectionTextPools.Find((TextCollectionPool x) => { return x.Key == itemKey; });

        if (pool == null)
        {
            Debug.Log("Key " + itemKey + " not found in pool list");
            return null;
        }

        // An index outside Prefabs throws; only an unknown key yields a null return.
        var prefab = pool.Prefabs[index];

        if (prefab.GetType() != typeof(TextPoolItem))
        {
            Debug.Log(itemKey + " pool item is not Text");
            return null;
        }

        TextPoolItem rentedItem = null;

        // Instance list for this prefab index, created by Init in Awake.
        var poolItems = pool.CollectionOfItems[index];

        for (int i = 0; i < poolItems.Count; i++)
        {
            if (poolItems[i].Ready)
            {
                rentedItem = poolItems[i];
                break;
            }
        }

        if (rentedItem == null)
        {
            rentedItem = Instantiate(prefab);
            rentedItem.transform.SetParent(pool.Container, false);
            poolItems.Add(rentedItem);
            rentedItem.Init();
        }

        rentedItem.Spawn();
        rentedItem.SetText(message); 
        
        if (worldPositionStays)
        {
            rentedItem.transform.position = position;
        }
        else
        {
            rentedItem.transform.localPosition = position;
        }

        return rentedItem;
    }

    /// <summary>
    /// Particle pool spawn; positioning follows the same world or local rule as the other Spawn
    /// methods.
    /// </summary>
    public ParticlePoolItem SpawnParticle(string itemKey, Vector3 position, bool worldPositionStays = false, int spriteIndex = -1)
    {
        var pool = this.ParticlePools.Find((ParticlePool x) => { return x.Key == itemKey; });

        if (pool == null)
        {
            Debug.Log("Key " + itemKey + " not found in pool list");
            return null;
        }
        else if (pool.Prefab.GetType() != typeof(ParticlePoolItem))
        {
            Debug.Log(itemKey + " pool item is not Text");
            return null;
        }

        ParticlePoolItem rentedItem = null;

        for (int i = 0; i < pool.Items.Count; i++)
        {
            if (pool.Items[i].Ready)
            {
                rentedItem = pool.Items[i];
                break;
            }
        }

        if (rentedItem == null)
        {
            // Instantiate clones the prefab; the clone is parented to Container before Init so
            // Init sees its pooled parent.
            rentedItem = Instantiate(pool.Prefab);
            rentedItem.transform.SetParent(pool.Container, false);
            pool.Items.Add(rentedItem);
            rentedItem.Init();
        }

        rentedItem.Spawn(); 
        if (worldPositionStays)
        {
            rentedItem.transform.position = position;
        }
        else
        {
            rentedItem.transform.localPosition = position;
        }

        return rentedItem;
    }

    /// <summary>
    /// Index sits between key and position, which keeps this call distinct from the single-pool
    /// overload whose third argument is a bool.
    /// </summary>
    public ParticlePoolItem SpawnParticle(string itemKey, int index, Vector3 position, bool worldPositionStays = false)
    {
        var pool = this.CollectionParticlePools.Find((ParticleCollectionPool x) => { return x.Key == itemKey; });

        if (pool == null)
        {
            Debug.Log("Key " + itemKey + " not found in pool list");
            return null;
        }

        // Prefab and item list are both read by the same index, so this assumes Prefabs has not
        // changed length since Init.
        var prefab = pool.Prefabs[index];

        if (prefab.GetType() != typeof(ParticlePoolItem))
        {
            Debug.Log(itemKey + " pool item is not Text");
            return null;
        }

        ParticlePoolItem rentedItem = null;

        var poolItems = pool.CollectionOfItems[index];

        for (int i = 0; i < poolItems.Count; i++)
        {
            if (poolItems[i].Ready)
            {
                rentedItem = poolItems[i];
                break;
            }
        }

        if (rentedItem == null)
        {
            rentedItem = Instantiate(prefab);
            rentedItem.transform.SetParent(pool.Container, false);
            poolItems.Add(rentedItem);
            rentedItem.Init();
        }

        rentedItem.Spawn();


        if (worldPositionStays)
        {
            rentedItem.transform.position = position;
        }
        else
        {
            rentedItem.transform.localPosition = position;
        }

        return rentedItem;
    }

    /// <summary>
    /// Animator pool spawn from a single prefab; only the key and exact prefab type are checked.
    /// </summary>
    public AnimatorPoolItem SpawnAnimator(string itemKey, Vector3 position, bool worldPositionStays = false)
    {
        var pool = this.AnimPools.Find((AnimPool x) => { return x.Key == itemKey; });

        if (pool == null)
        {
            Debug.Log("Key " + itemKey + " not found in pool list");
            return null;
        }
        else if (pool.Prefab.GetType() != typeof(AnimatorPoolItem))
        {
            Debug.Log(itemKey + " pool item is not Text");
            return null;
        }

        AnimatorPoolItem rentedItem = null;

        for (int i = 0; i < pool.Items.Count; i++)
        {
            if (pool.Items[i].Ready)
            {
                rentedItem = pool.Items[i];
                break;
            }
        }

        if (rentedItem == null)
        {
            rentedItem = Instantiate(pool.Prefab);
            rentedItem.transform.SetParent(pool.Container, false);
            pool.Items.Add(rentedItem);
            rentedItem.Init();
        }

        rentedItem.Spawn(); 
        if (worldPositionStays)
        {
            rentedItem.transform.position = position;
        }
        else
        {
            rentedItem.transform.localPosition = position;
        }

        return rentedItem;
    }

    /// <summary>
    /// Index comes after position, so SpawnAnimator("k", pos, 1) picks this overload and
    /// SpawnAnimator("k", pos) or SpawnAnimator("k", pos, true) the single-pool one.
    /// </summary>
    public AnimatorPoolItem SpawnAnimator(string itemKey, Vector3 position, int index, bool worldPositionStays = false)
    {
        var pool = this.CollectionAnimatorPools.Find((AnimatorCollectionPool x) => { return x.Key == itemKey; });

        if (pool == null)
        {
            Debug.Log("Key " + itemKey + " not found in pool list");
            return null;
        }
        Debug.Log(index);
        // An out-of-range index throws here, before the type check runs.
        var prefab = pool.Prefabs[index];

        if (prefab.GetType() != typeof(AnimatorPoolItem))
        {
            Debug.Log(itemKey + " pool item is not Text");
            return null;
        }

        AnimatorPoolItem rentedItem = null;

        var poolItems = pool.CollectionOfItems[index];

        for (int i = 0; i < poolItems.Count; i++)
        {
            if (poolItems[i].Ready)
            {
                rentedItem = poolItems[i];
                break;
            }
        }

        if (rentedItem == null)
        {
            rentedItem = Instantiate(prefab);
            rentedItem.transform.SetParent(pool.Container, false);
            poolItems.Add(rentedItem);
            rentedItem.Init();
        }

        rentedItem.Spawn(); 

        if (worldPositionStays)
        {
            rentedItem.transform.position = position;
        }
        else
        {
            rentedItem.transform.localPosition = position;
        }

        return rentedItem;
    }

    /// <summary>
    /// Sprite renderer spawn from a single prefab; wordPosition selects world-space placement and
    /// spriteIndex an entry in the item's Sprites.
    /// </summary>
    public SpriteRendererPoolItem SpawnSpriteRenderer(string itemKey, Vector3 posision, bool wordPosition = false, int spriteIndex = -1)
    {
        var pool = this.SpriteRendererPools.Find((SpriteRendererPool x) => { return x.Key == itemKey; });

        if (pool == null)
        {
            Debug.Log("Key not found in pool list");
            return null;
        }
        else if (pool.Prefab.GetType() != typeof(SpriteRendererPoolItem))
        {
            Debug.Log(itemKey + " pool item is not Sprite Renderer");
            return null;
        }

        SpriteRendererPoolItem rentedItem = null;

        for (int i = 0; i < pool.Items.Count; i++)
        {
            if (pool.Items[i].Ready)
            {
                rentedItem = pool.Items[i];
                break;

            }
        }

        if (rentedItem == null)
        {
            rentedItem = Instantiate(pool.Prefab);
            rentedItem.transform.SetParent(pool.Container, false);
            pool.Items.Add(rentedItem);
            rentedItem.Init();
        }

        rentedItem.Spawn();
        // Position is applied before the sprite here, whereas the image spawn sets the sprite
        // first.
        if (!wordPosition) rentedItem.transform.localPosition = posision;
        else rentedItem.transform.position = posision;

        // -1 keeps the renderer's current sprite; any non-negative value must index into Sprites.
        if (spriteIndex >= 0)
        {
            rentedItem.MainSpriteRenderer.sprite = rentedItem.Sprites[spriteIndex];
        }

        return rentedItem;


    }

    /// <summary>
    /// Collection version for sprite renderers; it places the item but does not change its sprite.
    /// </summary>
    public SpriteRendererPoolItem SpawnSpriteRenderer(string itemKey, Vector3 position, int index, bool worldPositionStays = false)
    {
        var pool = this.CollectionSpriteRendererPools.Find((SpriteRendererCollectionPool x) => { return x.Key == itemKey; });

        if (pool == null)
        {
            Debug.Log("Key " + itemKey + " not found in pool list");
            return null;
        }

        var prefab = pool.Prefabs[index];

        if (prefab.GetType() != typeof(SpriteRendererPoolItem))
        {
            Debug.Log(itemKey + " pool item is not Text");
            return null;
        }

        SpriteRendererPoolItem rentedItem = null;

        // The per-index list receives any new instance, so later calls with the same index can
        // reuse it.
        var poolItems = pool.CollectionOfItems[index];

        for (int i = 0; i < poolItems.Count; i++)
        {
            if (poolItems[i].Ready)
            {
                rentedItem = poolItems[i];
                break;
            }
        }

        if (rentedItem == null)
        {
            rentedItem = Instantiate(prefab);
            rentedItem.transform.SetParent(pool.Container, false);
            poolItems.Add(rentedItem);
            rentedItem.Init();
        }

        rentedItem.Spawn();


        if (worldPositionStays)
        {
            rentedItem.transform.position = position;
        }
        else
        {
            rentedItem.transform.localPosition = position;
        }

        return rentedItem;


    }

    /// <summary>
    /// Serializable so Unity shows and saves it inside PoolManager's Inspector lists; Key is what
    /// the Spawn methods search for.
    /// </summary>
    [System.Serializable]
    public class ParticlePool
    {
        public string Key;
        public ParticlePoolItem Prefab;
        public Transform Container;

        /// <summary>
        /// Hidden from the Inspector because it is filled at runtime with the instances this pool
        /// creates.
        /// </summary>
        [HideInInspector]
        public List<ParticlePoolItem> Items = new List<ParticlePoolItem>();

        /// <summary>
        /// Same take-or-create step as SpawnParticle but with no key lookup, type check or
        /// positioning; the item keeps the position it had or gets the prefab's local placement
        /// under Container.
        /// </summary>
        public ParticlePoolItem Rent()
        {
            ParticlePoolItem rentedItem = null;

            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Ready)
                {
                    rentedItem = Items[i];
                    break;
                }
            }

            if (rentedItem == null)
            {
                rentedItem = Instantiate(this.Prefab);
                rentedItem.transform.SetParent(this.Container, false);
                this.Items.Add(rentedItem);
                rentedItem.Init();
            }

            rentedItem.Spawn();

            return rentedItem;
        }
    }

    [System.Serializable]
    public class ImagePool
    {
        public string Key;
        public ImagePoolItem Prefab;
        public Transform Container;
        [HideInInspector]
        public List<ImagePoolItem> Items = new List<ImagePoolItem>();

        public ImagePoolItem Rent()
        {
            ImagePoolItem rentedItem = null;

            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Ready)
                {
                    rentedItem = Items[i];
                    break;
                }
            }

            if (rentedItem == null)
            {
                rentedItem = Instantiate(this.Prefab);
                rentedItem.transform.SetParent(this.Container, false);
                this.Items.Add(rentedItem);
                rentedItem.Init();
            }

            rentedItem.Spawn();

            return rentedItem;
        }
    }

    [System.Serializable]
    public class TextPool
    {
        public string Key;
        public TextPoolItem Prefab;
        /// <summary>
        /// Declared as RectTransform, so a text pool's container must be a UI transform; SetParent
        /// accepts it as a Transform.
        /// </summary>
        public RectTransform Container;
        [HideInInspector]
        public List<TextPoolItem> Items = new List<TextPoolItem>();

        /// <summary>
        /// Returns a spawned item without any message; callers set text themselves, unlike
        /// SpawnText.
        /// </summary>
        public TextPoolItem Rent()
        {
            TextPoolItem rentedItem = null;

            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Ready)
                {
                    rentedItem = Items[i];
                    break;
                }
            }

            if (rentedItem == null)
            {
                rentedItem = Instantiate(this.Prefab);
                rentedItem.transform.SetParent(this.Container, false);
                this.Items.Add(rentedItem);
                rentedItem.Init();
            }

            rentedItem.Spawn();

            return rentedItem;
        }
    }

    [System.Serializable]
    public class SpriteRendererPool
    {
        public string Key;
        public SpriteRendererPoolItem Prefab;
        public Transform Container;
        [HideInInspector]
        public List<SpriteRendererPoolItem> Items = new List<SpriteRendererPoolItem>();

        public SpriteRendererPoolItem Rent()
        {
            SpriteRendererPoolItem rentedItem = null;

            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Ready)
                {
                    rentedItem = Items[i];
                    break;
                }
            }

            if (rentedItem == null)
            {
                rentedItem = Instantiate(this.Prefab);
                rentedItem.transform.SetParent(this.Container, false);
                this.Items.Add(rentedItem);
                rentedItem.Init();
            }

            rentedItem.Spawn();

            return rentedItem;
        }
    }

    [System.Serializable]
    public class AnimPool
    {
        public string Key;
        public AnimatorPoolItem Prefab;
        public Transform Container;
        [HideInInspector]
        public List<AnimatorPoolItem> Items = new List<AnimatorPoolItem>();

        public AnimatorPoolItem Rent()
        {
            AnimatorPoolItem rentedItem = null;

            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Ready)
                {
                    rentedItem = Items[i];
                    break;
                }
            }

            if (rentedItem == null)
            {
                rentedItem = Instantiate(this.Prefab);
                rentedItem.transform.SetParent(this.Container, false);
                this.Items.Add(rentedItem);
                rentedItem.Init();
            }

            rentedItem.Spawn();

            return rentedItem;
        }
    }

    /// <summary>
    /// Pool of the base item type for entries in OtherPools; no Spawn method here uses it, so items
    /// are taken only through this Rent.
    /// </summary>
    [System.Serializable]
    public class Pool
    {
        public string Key;
        public BasePoolItem Prefab;
        public Transform Container;

        [HideInInspector]
        public List<BasePoolItem> Items = new List<BasePoolItem>();

        public BasePoolItem Rent()
        {
            BasePoolItem rentedItem = null;

            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Ready)
                {
                    rentedItem = Items[i];
                    break;
                }
            }

            if (rentedItem == null)
            {
                rentedItem = Instantiate(this.Prefab);
                rentedItem.transform.SetParent(this.Container, false);
                this.Items.Add(rentedItem);
                rentedItem.Init();
            }

            rentedItem.Spawn();

            return rentedItem;
        }
    }

    /// <summary>
    /// Animator pool with several prefabs; Rent(index) and SpawnAnimator with an index both read
    /// Prefabs[index] and CollectionOfItems[index].
    /// </summary>
    [System.Serializable]
    public class AnimatorCollectionPool
    {
        public string Key;
        public List<AnimatorPoolItem> Prefabs;

        public Transform Container;

        [HideInInspector]
        public List<List<AnimatorPoolItem>> CollectionOfItems;

        /// <summary>
        /// Creates one empty list per prefab, so CollectionOfItems.Count equals Prefabs.Count right
        /// after this; with an empty Prefabs list every index is out of range.
        /// </summary>
        public void Init()
        {
            this.CollectionOfItems = new List<List<AnimatorPoolItem>>();
            for (int i = 0; i < this.Prefabs.Count; i++)
            {
                var item = new List<AnimatorPoolItem>();
                CollectionOfItems.Add(item);
            }
        }

        /// <summary>
        /// Index must be valid for both CollectionOfItems and Prefabs; calling before Init throws
        /// on the null list.
        /// </summary>
        public AnimatorPoolItem Rent(int index)
        {
            var items = CollectionOfItems[index];

            AnimatorPoolItem rentedItem = null;

            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Ready)
                {
                    rentedItem = items[i];
                    break;
                }
            }

            if (rentedItem == null)
            {
                // Creation uses the prefab at the same index whose list had no Ready item, keeping
                // each list to clones of a single prefab.
                rentedItem = Instantiate(this.Prefabs[index]);
                rentedItem.transform.SetParent(this.Container, false);
                items.Add(rentedItem);
                rentedItem.Init();
            }

            rentedItem.Spawn();

            return rentedItem;
        }
    }

    [System.Serializable]
    public class ImageCollectionPool
    {
        public string Key;
        public List<ImagePoolItem> Prefabs;

        public Transform Container;

        [HideInInspector]
        public List<List<ImagePoolItem>> CollectionOfItems;

        /// <summary>
        /// Rebuilds empty per-prefab lists; Awake calls it once for every entry in
        /// CollectionImagePools.
        /// </summary>
        public void Init()
        {
            this.CollectionOfItems = new List<List<ImagePoolItem>>();
            for (int i = 0; i < this.Prefabs.Count; i++)
            {
                var item = new List<ImagePoolItem>();
                CollectionOfItems.Add(item);
            }
        }

        public ImagePoolItem Rent(int index)
        {

            var items = CollectionOfItems[index];

            ImagePoolItem rentedItem = null;

            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Ready)
                {
                    rentedItem = items[i];
                    break;
                }
            }

            if (rentedItem == null)
            {
                rentedItem = Instantiate(this.Prefabs[index]);
                rentedItem.transform.SetParent(this.Container, false);
                items.Add(rentedItem);
                rentedItem.Init();
            }

            rentedItem.Spawn();

            return rentedItem;
        }
    }

    [System.Serializable]
    public class ParticleCollectionPool
    {
        public string Key;
        public List<ParticlePoolItem> Prefabs;

        public Transform Container;

        [HideInInspector]
        public List<List<ParticlePoolItem>> CollectionOfItems;

        public void Init()
        {
            this.CollectionOfItems = new List<List<ParticlePoolItem>>();
            for (int i = 0; i < this.Prefabs.Count; i++)
            {
                var item = new List<ParticlePoolItem>();
                CollectionOfItems.Add(item);
            }
        }

        /// <summary>
        /// With two prefabs, Rent(1) scans only the clones of Prefabs[1] and creates one from
        /// Prefabs[1] if none is Ready.
        /// </summary>
        public ParticlePoolItem Rent(int index)
        {

            var items = CollectionOfItems[index];

            ParticlePoolItem rentedItem = null;

            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Ready)
                {
                    rentedItem = items[i];
                    break;
                }
            }

            if (rentedItem == null)
            {
                rentedItem = Instantiate(this.Prefabs[index]);
                rentedItem.transform.SetParent(this.Container, false);
                items.Add(rentedItem);
                rentedItem.Init();
            }

            rentedItem.Spawn();

            return rentedItem;
        }
    }

    [System.Serializable]
    public class SpriteRendererCollectionPool
    {
        public string Key;
        public List<SpriteRendererPoolItem> Prefabs;

        public Transform Container;

        [HideInInspector]
        public List<List<SpriteRendererPoolItem>> CollectionOfItems;

        public void Init()
        {
            this.CollectionOfItems = new List<List<SpriteRendererPoolItem>>();
            for (int i = 0; i < this.Prefabs.Count; i++)
            {
                var item = new List<SpriteRendererPoolItem>();
                CollectionOfItems.Add(item);
            }
        }

        public SpriteRendererPoolItem Rent(int index)
        {

            var items = CollectionOfItems[index];

            SpriteRendererPoolItem rentedItem = null;

            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Ready)
                {
                    rentedItem = items[i];
                    break;
                }
            }

            if (rentedItem == null)
            {
                rentedItem = Instantiate(this.Prefabs[index]);
                rentedItem.transform.SetParent(this.Container, false);
                items.Add(rentedItem);
                rentedItem.Init();
            }

            rentedItem.Spawn();

            return rentedItem;
        }
    }

    [System.Serializable]
    public class TextCollectionPool
    {
        public string Key;
        public List<TextPoolItem> Prefabs;

        public Transform Container;

        [HideInInspector]
        public List<List<TextPoolItem>> CollectionOfItems;

        public void Init()
        {
            this.CollectionOfItems = new List<List<TextPoolItem>>();
            for (int i = 0; i < this.Prefabs.Count; i++)
            {
                var item = new List<TextPoolItem>();
                CollectionOfItems.Add(item);
            }
        }

        /// <summary>
        /// Returns an item without setting text; the index overload of SpawnText is what applies a
        /// message.
        /// </summary>
        public TextPoolItem Rent(int index)
        {

            var items = CollectionOfItems[index];

            TextPoolItem rentedItem = null;

            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Ready)
                {
                    rentedItem = items[i];
                    break;
                }
            }

            if (rentedItem == null)
            {
                rentedItem = Instantiate(this.Prefabs[index]);
                rentedItem.transform.SetParent(this.Container, false);
                items.Add(rentedItem);
                rentedItem.Init();
            }

            rentedItem.Spawn();

            return rentedItem;
        }
    }

    

    /// <summary>
    /// Base-type collection pool for OtherCollectionPools; Awake initializes these, but no Spawn
    /// method reads them, so they are used only through Rent(index).
    /// </summary>
    [System.Serializable]
    public class CollectionPool
    {
        public string Key;
        public List<BasePoolItem> Prefabs;

        public Transform Container;

        [HideInInspector]
        public List<List<BasePoolItem>> CollectionOfItems;

        public void Init()
        {
            this.CollectionOfItems = new List<List<BasePoolItem>>();
            for (int i = 0; i < this.Prefabs.Count; i++)
            {
                var item = new List<BasePoolItem>();
                CollectionOfItems.Add(item);
            }
        }

        public BasePoolItem Rent(int index)
        {

            var items = CollectionOfItems[index];

            BasePoolItem rentedItem = null;

            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Ready)
                {
                    rentedItem = items[i];
                    break;
                }
            }

            if (rentedItem == null)
            {
                // Instances are created from the base-type prefab list, so each per-index list
                // holds clones of that one prefab.
                rentedItem = Instantiate(this.Prefabs[index]);
                rentedItem.transform.SetParent(this.Container, false);
                items.Add(rentedItem);
                rentedItem.Init();
            }

            rentedItem.Spawn();

            return rentedItem;
        }
    }
}
