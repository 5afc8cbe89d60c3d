/*
 * Shows one catalogue entry, with the item's icon and name, and passes a click on it back to the
 * owning GoodsPanel through OnSelectItem.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class GoodsItem : MonoBehaviour
{
    #region __Serilized_Field__
    [SerializeField]
    private Image GoodsIcon;
    [SerializeField]
    private EButton EventButton;
    [SerializeField]
    private Text NameLabel;
    #endregion


    private GoodsPanel mPanel;
    private ItemData mData;

    public void SetData(ItemData data,GoodsPanel panel)
    {
        mPanel = panel;
        mData = data;
        GoodsIcon.sprite = Resources.Load<Sprite>("Images/Item/" + data.ItemID);
        GoodsIcon.SetNativeSize();
        NameLabel.text = mData.ItemName;
        EventButton.SetClickEvent(OnClick);
    }

    private void OnClick()
    {
        // Ignores a click until SetData has supplied an item.
        if (mData!=null)
        {
            mPanel.OnSelectItem(mData);
        }
    }

}
