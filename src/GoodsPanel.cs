/*
 * Runs the goods catalogue panel. ShowPanel enables it and slides the background to TargetPos.
 * OnClickClose slides it on to EndPos and then disables it, and OnDisable snaps it back to
 * OriginPos so the next opening slides in from the same side. The first OnEnable after the lists
 * exist creates one GoodsItem for each entry in DataManager's ItemList, sorted under three parents
 * by ItemType. Choosing an entry passes its ItemData to GoodsDialog.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GoodsPanel : MonoEnhanced
{
    #region __Serilized_Field__
    [SerializeField]
    private EButton CloseButton;
    [SerializeField]
    private EButton SelfButton;
    [SerializeField]
    private Transform SnackItemParent;
    [SerializeField]
    private Transform IceCreamParent;
    [SerializeField]
    private Transform ToyItemParent;
    [SerializeField]
    private GameObject GoodsItemPrefab;
    [SerializeField]
    private GoodsDialog GoodsDialog;
    [SerializeField]
    private RectTransform BgRect;
    #endregion

    #region __Unity_Method__
    private List<GameObject> SnackItems;
    private List<GameObject> IceItems;
    private List<GameObject> ToyItems;
    /// <summary>
    /// On show, x goes from 1345 to -245; on close, from -245 to -1345, and the x is reset to 1345
    /// when the panel is disabled.
    /// </summary>
    private Vector2 OriginPos = new Vector2(1345, 0);
    private Vector2 TargetPos = new Vector2(-245, 0);
    private Vector2 EndPos = new Vector2(-1345, 0);
    private ItemData mCurrentItem;
    /// <summary>
    /// The lists are created before Disable, so the OnEnable guard can tell an initialised panel
    /// from an uninitialised one.
    /// </summary>
    public override void Init()
    {
        base.Init();
        CloseButton.SetClickEvent(OnClickClose);
        SelfButton.SetClickEvent(OnClickClose);
        SnackItems = new List<GameObject>();
        ToyItems = new List<GameObject>();
        IceItems = new List<GameObject>();
        Disable();
    }

    /// <summary>
    /// Returns early until GameCore has its unlock lists and Init has created SnackItems. A
    /// non-empty SnackItems list marks the catalogue as already built, so entries are created only
    /// once.
    /// </summary>
    private void OnEnable()
    {
        if (GameCore.Instance.UnlockToyItems == null)
        {
            return;
        }
        if (SnackItems == null)
        {
            return;
        }
        if (SnackItems.Count != 0)
        {
            return;
        }

        for (int i = 0; i < DataManager.Instance.ItemList.Count; i++)
        {
            ItemData data = DataManager.Instance.ItemList[i];
            switch (data.Type)
            {
                case ItemType.Snack:
                    GoodsItem snackItem =Utils.CreateGameObject<GoodsItem>(GoodsItemPrefab, SnackItemParent, Vector3.zero);
                    SnackItems.Add(snackItem.gameObject);
                    snackItem.SetData(data, this);
                    break;
                case ItemType.IceCreame:
                    GoodsItem iceItem = Utils.CreateGameObject<GoodsItem>(GoodsItemPrefab, IceCreamParent, Vector3.zero);
                    IceItems.Add(iceItem.gameObject);
                    iceItem.SetData(data, this);
                    break;
                case ItemType.Toy:
                    GoodsItem toyItem = Utils.CreateGameObject<GoodsItem>(GoodsItemPrefab, ToyItemParent, Vector3.zero);
                    ToyItems.Add(toyItem.gameObject);
                    toyItem.SetData(data, this);
                    break;
                // Sausage entries share the snack parent and the SnackItems list.
                case ItemType.Sausage:
                    GoodsItem SausageItem = Utils.CreateGameObject<GoodsItem>(GoodsItemPrefab, SnackItemParent, Vector3.zero);
                    SnackItems.Add(SausageItem.gameObject);
                    SausageItem.SetData(data, this);
                    break;
            }
        }
    }

    public void ShowPanel()
    {
        Enable();
        BgRect.DOAnchorPos(TargetPos, 0.5f);
    }


    public void OnSelectItem(ItemData item)
    {
        mCurrentItem = item;
        GoodsDialog.SetCurrentItem(mCurrentItem);
    }

    public void OnClickClose()
    {
        BgRect.DOAnchorPos(EndPos, 0.5f).OnComplete(Disable);
    }

    private void OnDisable()
    {
        // Resetting here means a panel disabled by any route starts its next slide from OriginPos.
        BgRect.anchoredPosition = OriginPos;
    }
    #endregion
}
