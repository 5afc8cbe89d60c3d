using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shelf of one facility: its unlocked slots on top, the stock of its item type below. A tap on a
/// stock item puts the whole stock on the first empty slot; a tap on a filled slot takes it back.
/// </summary>
public class ShelfPanel : PopupPanel
{
    #region __Serilized_Field__
    [SerializeField]
    private int FacilityID;
    [SerializeField]
    private ItemType Type;
    [SerializeField]
    private Transform GridParent;
    [SerializeField]
    private Transform StockParent;
    [SerializeField]
    private GameObject ItemPrefab;
    [SerializeField]
    private FloatObjectParent FloatParent;
    #endregion

    #region __Unity_Method__
    private List<GameObject> Items;
    private int GridCount;

    public override void Init()
    {
        base.Init();
        Items = new List<GameObject>();
    }

    private void OnEnable()
    {
        // OnEnable can run before Init; the game data is loaded only after it.
        if (Items == null)
        {
            return;
        }
        LoadData();
    }
    #endregion

    #region __Basic_Method__
    public void LoadData()
    {
        foreach (var item in Items)
        {
            Destroy(item);
        }
        Items.Clear();

        // A locked facility (level 0) shows no slot.
        List<ShelfGridData> grids = GameCore.Instance.GetShelfGrids(FacilityID);
        int level = GameCore.Instance.GetFacilityLevelInfo(FacilityID).Level;
        GridCount = level > 0 ? DataManager.Instance.GetFacilityData(FacilityID).UnlockShelf[level - 1] : 0;
        for (int i = 0; i < GridCount; i++)
        {
            ShelfGridData grid = grids[i];
            string label = grid.ItemID == 0 ? "空" : DataManager.Instance.GetItemData(grid.ItemID).ItemName + "x" + grid.Count;
            CreateItem(GridParent, grid.ItemID, label).SetClickEvent(() => OnClickGrid(grid));
        }

        foreach (var stock in GameCore.Instance.StockItems)
        {
            if (stock.Type == Type)
            {
                string label = DataManager.Instance.GetItemData(stock.ItemID).ItemName + "x" + stock.Count;
                CreateItem(StockParent, stock.ItemID, label).SetClickEvent(() => OnClickStock(stock));
            }
        }
    }

    /// <summary>
    /// Sells one of itemID from a slot holding it and adds its sell price to this shelf's bubble.
    /// </summary>
    public bool OnSell(int itemID)
    {
        foreach (var grid in GameCore.Instance.GetShelfGrids(FacilityID))
        {
            if (grid.ItemID == itemID && grid.Count > 0)
            {
                grid.Count--;
                if (grid.Count == 0)
                {
                    grid.ItemID = 0;
                }
                FloatParent.AddIncome(FacilityID, DataManager.Instance.GetItemData(itemID).ItemSellPrice);
                GameCore.Instance.Save();
                LoadData();
                return true;
            }
        }
        return false;
    }
    #endregion

    #region __Private_Method__
    private EButton CreateItem(Transform parent, int itemID, string label)
    {
        EButton button = Utils.CreateGameObject<EButton>(ItemPrefab, parent);
        button.SetText(label);
        // An empty slot (ItemID 0) has no icon file, so its sprite is null.
        button.GetComponentInChildren<Image>(true).sprite = Resources.Load<Sprite>("Images/Item/" + itemID);
        Items.Add(button.gameObject);
        return button;
    }

    private void OnClickStock(StockItemData stock)
    {
        List<ShelfGridData> grids = GameCore.Instance.GetShelfGrids(FacilityID);
        for (int i = 0; i < GridCount; i++)
        {
            if (grids[i].ItemID == 0)
            {
                grids[i].ItemID = stock.ItemID;
                grids[i].Count = stock.Count;
                GameCore.Instance.UpdateStockItem(new StockItemData { ItemID = stock.ItemID, Type = stock.Type, Count = -stock.Count });
                LoadData();
                return;
            }
        }
    }

    private void OnClickGrid(ShelfGridData grid)
    {
        if (grid.ItemID == 0)
        {
            return;
        }
        GameCore.Instance.UpdateStockItem(new StockItemData { ItemID = grid.ItemID, Type = Type, Count = grid.Count });
        grid.ItemID = 0;
        grid.Count = 0;
        LoadData();
    }
    #endregion
}
