/*
 * Keeps one on-screen BuffItem per buff ID under ItemParent. Adding a buff whose ID is already
 * shown only refreshes that item's time; otherwise a new item is spawned from the prefab and
 * tracked, and RemoveBuff only drops an item from the tracking list without destroying it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffManager : MonoBehaviour
{
    [SerializeField]
    private GameObject ItemPrefab;

    [SerializeField]
    private Transform ItemParent;

    private List<BuffItem> BuffItems;

    private void Awake()
    {
        this.BuffItems = new List<BuffItem>();
    }

    public void AddBuff(BuffData data)
    {
        if (data == null)
        {
            return;
        }

        if (this.BuffItems.Count > 0)
        {
            foreach (var item in this.BuffItems)
            {
                // Matching is by ID, so a second buff with the same ID passes its Time to
                // UpdateTime instead of stacking a second item.
                if (item.Data.ID == data.ID)
                {
                    item.UpdateTime(data.Time);
                    return;
                }
            }
        }

        var buffObj = Utils.CreateGameObject<BuffItem>(this.ItemPrefab, this.ItemParent);
        buffObj.SetData(data, this);
        this.BuffItems.Add(buffObj);
    }

    public void RemoveBuff(BuffItem item)
    {
        this.BuffItems.Remove(item);
    }
}
