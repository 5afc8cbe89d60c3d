/*
 * Runs a buy-or-unlock dialog for one catalogue item. SetCurrentItem stores the ItemData, fills
 * the labels and sprite, and shows either the unlock conditions or the quantity controls,
 * depending on whether GameCore lists the item as unlocked for its ItemType. The add, minus and
 * end-edit handlers keep CountInput and TotalCost in step as count times ItemPrice.
 * OnClickPurchase charges the cached TotalCost and records stock, achievement and task progress.
 * Every handler reads mData, so SetCurrentItem has to run first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GoodsDialog : MonoEnhanced
{
    #region __Serilizied_Field__
    [SerializeField]
    private Image GoodsImage;
    [SerializeField]
    private Text NameLabel;
    [SerializeField]
    private Text PurchasePriceLabel;
    [SerializeField]
    private Text SellPriceLabel;
    [SerializeField]
    private Text CMoneyLabel;
    [SerializeField]
    private Text CPopulartiyLabel;
    [SerializeField]
    private Text TotalLabel;
    [SerializeField]
    private EButton UnlockButton;
    [SerializeField]
    private EButton PurchaseButton;
    [SerializeField]
    private EButton AddButton;
    [SerializeField]
    private EButton MinusButton;
    [SerializeField]
    private EButton SelfButton;
    [SerializeField]
    private InputField CountInput;
    [SerializeField]
    private GameObject ConditionsPart;
    [SerializeField]
    private GameObject UnlockPart;
    #endregion

    #region __Unity_Method__

    /// <summary>
    /// mData is written only by SetCurrentItem. TotalCost is the amount that OnClickPurchase
    /// actually charges; it is not recomputed from the input text at purchase time.
    /// </summary>
    private ItemData mData;
    private long TotalCost;
  

    /// <summary>
    /// The final Disable keeps the dialog hidden until SetCurrentItem enables it.
    /// </summary>
    private void Awake()
    {
        AddButton.SetClickEvent(OnClickAdd);
        MinusButton.SetClickEvent(OnClickMinuse);
        CountInput.SetEndEditEvent(OnInput);
        SelfButton.AddClickEvnet(Disable);
        UnlockButton.SetClickEvent(OnClickUnlock);
        PurchaseButton.SetClickEvent(OnClickPurchase);
        Disable();
    }

    public void SetCurrentItem(ItemData data)
    {
        Enable();
        mData = data;
        NameLabel.text = mData.ItemName;
        PurchasePriceLabel.text = "进货价:" + mData.ItemPrice;
        SellPriceLabel.text = "零售价:" + mData.ItemSellPrice;
        // The sprite path is built from the item ID, so ID 12 loads Images/Item/12. SetNativeSize
        // then resizes the image to that sprite.
        GoodsImage.sprite = Resources.Load<Sprite>("Images/Item/"+mData.ItemID);
        GoodsImage.SetNativeSize();
        bool isUnlock;
        // Sausage items count as unlocked without any list lookup. Any type not listed here counts
        // as locked.
        switch (mData.Type)
        {
            case ItemType.Snack:
                isUnlock = GameCore.Instance.UnlockSnackItems.Contains(mData.ItemID);
                break;
            case ItemType.IceCreame:
                isUnlock = GameCore.Instance.UnlockIcecreamItems.Contains(mData.ItemID);
                break;
            case ItemType.Toy:
                isUnlock = GameCore.Instance.UnlockToyItems.Contains(mData.ItemID);
                break;
            case ItemType.Sausage:
                isUnlock = true;
                break;
            default: 
                isUnlock = false;
                break;
        }

        // Each opening of an unlocked item resets the count and total to 0, so a quantity entered
        // for the previous item does not carry over.
        if (isUnlock)
        {
            UnlockPart.Show();
            ConditionsPart.Hide();
            CountInput.text = "0";
            TotalLabel.text = "共计:0";
            TotalCost = 0;
        }
        else
        {
            UnlockPart.Hide();
            ConditionsPart.Show();
            CPopulartiyLabel.text = "人气:<color=red>" + mData.UnlockPopularity+"</color>";
            CMoneyLabel.text = "金钱:<color=red>" + Utils.NumberAbbreviation(mData.UnlockPrice) + "</color>";
        }
    }
    #endregion

    #region  __Private_Method__

    /// <summary>
    /// An UnlockPrice of -1 blocks unlocking here before money is checked. Money is tested before
    /// popularity, so a player short of money always gets the message dialog, whatever their
    /// popularity.
    /// </summary>
    private void OnClickUnlock()
    {
        if (mData.UnlockPrice==-1)
        {
            UIManager.Instance.AddTipMessage("特殊商品需要在抽奖界面解锁!");
            return;
        }
        if (GameCore.Instance.Money>= mData.UnlockPrice)
        {
            if (GameCore.Instance.Popularity>= mData.UnlockPopularity)
            {
                UIManager.Instance.AddTipMessage("解锁成功!");
                // Adding the negated price deducts it. The view then switches to the quantity
                // controls in place, with the same reset to 0 that SetCurrentItem performs.
                GameCore.Instance.AddMoney(-mData.UnlockPrice);
                GameCore.Instance.UnlockItem(mData);
                UnlockPart.Show();
                ConditionsPart.Hide();
                CountInput.text = "0";
                TotalLabel.text = "共计:0";
                TotalCost = 0;
                return;
            }
            else
            {
                UIManager.Instance.AddTipMessage("人气不足!");
                return;
            }
        }
       
        UIManager.Instance.SetMessage("金钱不足!\n是否观看广告获取金钱?");
               
    }

    /// <summary>
    /// count is widened to long before the multiply, so a large count times the price is computed
    /// in 64 bits. For example, 3 units at a price of 25 give a TotalCost of 75.
    /// </summary>
    private void OnClickAdd()
    {
        int count = int.Parse(CountInput.text);
        count++;
        TotalCost = (long)count * mData.ItemPrice;
        TotalLabel.text ="共计:"+ TotalCost;
        CountInput.text = count.ToString();
    }

    /// <summary>
    /// The count is clamped at zero, so Minus on 0 leaves both the count and the total at 0.
    /// </summary>
    private void OnClickMinuse()
    {
        int count = int.Parse(CountInput.text);
        count--;
        if (count<0)
        {
            count = 0;
        }
        TotalCost = (long)count * mData.ItemPrice;
        TotalLabel.text = "共计:" + TotalCost;
        CountInput.text = count.ToString();
    }

    /// <summary>
    /// TryParse leaves count at 0 for empty or non-numeric text. Such text, a zero or a negative
    /// number all reset the field and the label to 0.
    /// </summary>
    private void OnInput(string value)
    {
        int count;
        int.TryParse(value, out count);
        if (count<=0)
        {
            count = 0;
            CountInput.text = "0";
            TotalLabel.text = "共计:0";
            return;
        }
        TotalCost = (long)count * mData.ItemPrice;
        TotalLabel.text = "共计:" + TotalCost;
    }

    private void OnClickPurchase()
    {
        // Only the exact text "0" is rejected here, which matches the value that every handler
        // writes back when it resets.
        if (CountInput.text.Equals("0"))
        {
            UIManager.Instance.AddTipMessage("数量不能为0!");
            AudioManager.Instance.PlaySound(SoundID.UI_ERROR);
            return;
        }
        // Item ID 1088 takes a separate path. It requires FacilityLevelInfos[8].Level to be at
        // least 1, and it adds the count straight to SausageStock.Count instead of calling
        // UpdateStockItem.
        if (mData.ItemID == 1088)
        {
            if (GameCore.Instance.FacilityLevelInfos[8].Level < 1)
            {
                UIManager.Instance.AddTipMessage("购买烤肠需要解锁烤肠机!");
                return;
            }
            if (GameCore.Instance.Money >= TotalCost)
            {
                GameCore.Instance.AddMoney(-TotalCost);
                GameCore.Instance.SausageStock.Count += int.Parse(CountInput.text);
                GameCore.Instance.UpgradeAchievement(AchievementType.PurchaseCount, int.Parse(CountInput.text));
                GameCore.Instance.UpgradeTask(TaskType.PurchaseCount, int.Parse(CountInput.text));
                TotalCost = 0;
                CountInput.text = "0";
                TotalLabel.text = "共计:" + TotalCost;
                UIManager.Instance.AddTipMessage("进货成功!");
                return;
            }
            else
            {
                UIManager.Instance.SetMessage("金钱不足!\n是否观看广告获取金钱?");
                return;
            }
        }
        // Money is compared against the cached TotalCost. The count is parsed into stockItemData
        // before the fields are reset to "0", so the stored quantity is not affected by that
        // reset.
        if (GameCore.Instance.Money>= TotalCost)
        {
            GameCore.Instance.AddMoney(-TotalCost);
            StockItemData stockItemData = new StockItemData();
            stockItemData.ItemID = mData.ItemID;
            stockItemData.Type = mData.Type;
            stockItemData.Count = int.Parse(CountInput.text);
            GameCore.Instance.UpgradeAchievement(AchievementType.PurchaseCount, stockItemData.Count);
            GameCore.Instance.UpgradeTask(TaskType.PurchaseCount, stockItemData.Count);
            TotalCost = 0;
            CountInput.text = "0";
            TotalLabel.text = "共计:" + TotalCost;
            GameCore.Instance.UpdateStockItem(stockItemData);
            UIManager.Instance.AddTipMessage("进货成功!");

        }
        else
        {
            UIManager.Instance.SetMessage("金钱不足!\n是否观看广告获取金钱?");
        }   
    }

    #endregion
}
