using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sausage machine: shows the sausage stock, and each sale adds item 1088's price to bubble 2009.
/// </summary>
public class SausagePanel : MonoEnhanced
{
    [SerializeField]
    private EButton CloseButton;

    [SerializeField]
    private EButton SelfButton;

    [SerializeField]
    private Text StockText;

    [SerializeField]
    private FloatObjectParent FloatParent;

    public override void Init()
    {
        base.Init();
        CloseButton.SetClickEvent(Disable);
        SelfButton.SetClickEvent(Disable);
        Disable();
    }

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
