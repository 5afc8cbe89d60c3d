using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sausage machine: shows the sausage stock, and each sale adds item 1088's price to bubble 2009.
/// </summary>
public class SausagePanel : PopupPanel
{
    [SerializeField]
    private Text StockText;

    [SerializeField]
    private FloatObjectParent FloatParent;

    private void OnEnable()
    {
        // OnEnable can run before the game data is loaded.
        if (GameCore.Instance.SausageStock == null)
        {
            return;
        }
        LoadData();
    }

    public void LoadData()
    {
        StockText.text = "库存:" + GameCore.Instance.SausageStock.Count;
    }

    public bool OnSell()
    {
        if (GameCore.Instance.SausageStock.Count <= 0)
        {
            return false;
        }
        GameCore.Instance.SausageStock.Count--;
        FloatParent.AddIncome(2009, DataManager.Instance.GetItemData(1088).ItemSellPrice);
        GameCore.Instance.Save();
        LoadData();
        return true;
    }
}
