/*
 * Pools FenraroPoolItemView instances. Rent reuses the first unused item or instantiates the
 * prefab, sets both flags, resets it and parents it under InstantiateParent. Return hides an item
 * and moves it under StoreContainer. List keeps every item ever pooled, and ActiveItems keeps only
 * rented ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class FenraroViewPool<T> : IFenraroPool where T : FenraroPoolItemView
{
    string _name;
    public Transform InstantiateParent;
    public Transform StoreContainer;

    T _prefab;
    public List<T> List = new List<T>();
    public List<T> ActiveItems = new List<T>();

    public FenraroViewPool(T prefab, Transform instantiateParent, Transform storeContainer = null, bool viewFirst = false, string name = null)
    {
        _prefab = prefab;
        InstantiateParent = instantiateParent;

        // Without a store container, returned items stay under the instantiate parent.
        if (storeContainer != null)
        {
            StoreContainer = storeContainer;
        }
        else
        {
            StoreContainer = instantiateParent;
        }
        
        if (!string.IsNullOrEmpty(name))
        {
            _name = name;
        }

        // Existing children carrying T are adopted as idle items: they are reset and added to
        // List, but not to ActiveItems.
        if (viewFirst)
        {
            for (int i = 0; i < instantiateParent.childCount; i++)
            {
                var itemView = instantiateParent.GetChild(i).GetComponent<T>();
                if (itemView != null)
                {
                    itemView.CheckRegister();
                    itemView.ResetItem();
                    List.Add(itemView);
                }
            }
        }
    }

    /// <summary>
    /// The index counts only rented items, in the order they were rented.
    /// </summary>
    public T this[int index] => ActiveItems[index];

    public T Rent()
    {
        T t = List.Find(x => x.IsUnused());
        if (t == null)
        {
            t = GameObject.Instantiate<T>(_prefab);
            // Example: with name "Card" and three items already pooled, the new item is named
            // "Card 3".
            if (_name != null)
            {
                t.name = _name + " " + List.Count;
            }
            List.Add(t);
        }

        t.Active.Value = true;
        t.Display.Value = true;

        t.ResetItem();

        t.CheckRegister();
        t.InitPool(this);
        t.transform.SetParent(InstantiateParent, false);
        ActiveItems.Add(t);
        return t;
    }
    /// <summary>
    /// Each item's flags are cleared and the item is hidden through its OnDisplay, but it is not
    /// reparented to StoreContainer.
    /// </summary>
    public void DeactiveAll()
    {
        List.ForEach(x => {
            x.Deactive();
        });
        ActiveItems.Clear();
    }

    public void Return(FenraroPoolItemView item)
    {
        item.gameObject.SetActive(false);
        item.transform.SetParent(StoreContainer);
        ActiveItems.Remove(item as T);
    }

    /// <summary>
    /// Only items whose Active flag is still true are passed to their own Return.
    /// </summary>
    public void ReturnAll()
    {
        foreach (T item in List)
        {
            if (item.Active.Value)
            {
                item.Return();
            }
        }
    }
}
