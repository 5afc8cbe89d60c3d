using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lottery screen: a draw, after the reward ad, picks one prize by its chance and shows its name; an
/// item prize unlocks that item, the only way to special goods.
/// </summary>
public class LotteryPanel : PopupPanel
{
    [SerializeField]
    private EButton DrawButton;

    [SerializeField]
    private Text PrizeLabel;

    public override void Init()
    {
        base.Init();
        DrawButton.SetClickEvent(OnClickDraw);
    }

    private void OnClickDraw()
    {
        UIManager.Instance.SetMessage("是否观看广告抽奖一次?", Draw);
    }

    private void Draw()
    {
        // Each row's chance is its share of [0, 1); rounding past the end gives the last row.
        float value = Random.Range(0f, 1f);
        LotteryData prize = null;
        foreach (var data in DataManager.Instance.LotteryList)
        {
            prize = data;
            value -= data.Probability;
            if (value < 0)
            {
                break;
            }
        }
        PrizeLabel.text = prize.Name;
        UIManager.Instance.AddTipMessage("抽中:" + prize.Name + "!");
        ItemData item = DataManager.Instance.GetItemData(prize.ID);
        if (item != null)
        {
            GameCore.Instance.UnlockItem(item);
        }
    }
}
