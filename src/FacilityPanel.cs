/*
 * Slides a list of facility rows in and out and hands tier clicks to the detail dialog. Init
 * builds one FacilityItem per DataManager facility, and LoadData later feeds row i the level
 * record at the same index.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class FacilityPanel:MonoEnhanced
{
    #region 字段
    [SerializeField] private EButton Close;
    [SerializeField] private EButton SelfButton;
    [SerializeField] private Transform UpgradeItemsParent;
    [SerializeField] private GameObject UpgradeItemPrefab;
    [SerializeField] private FacilityDialog FacilityDialog;
    [SerializeField] private RectTransform AnimRect;
    private List<FacilityItem> FacilityItems;
    /// <summary>
    /// Off-screen resting position; Init sets its y to half the screen height plus half the panel
    /// height, e.g. 1920 and 800 give 1360.
    /// </summary>
    private Vector2 EndPos =Vector2.zero;
    #endregion
    #region 公开方法
    public override void Init()
    {
        base.Init();
        Close.SetClickEvent(Disable);
        // Close hides the panel at once, while SelfButton first slides it back to EndPos.
        SelfButton.SetClickEvent(OnClickClose);
        EndPos.y = Screen.height/2f+AnimRect.sizeDelta.y/2;
        AnimRect.anchoredPosition = EndPos;
        FacilityItems = new List<FacilityItem>();
        foreach (var item in DataManager.Instance.FacilityList)
        {
            var facilityItem = Utils.CreateGameObject<FacilityItem>(UpgradeItemPrefab, UpgradeItemsParent, Vector3.zero);
            FacilityItems.Add(facilityItem);
            facilityItem.SetData(item, this);
        }
        Disable();
    }
    private void OnEnable()
    {
        // Runs on each enable: slides the panel in from EndPos over 0.5 seconds and, if an
        // interstitial is loaded, shows it with about a 5% chance.
        AnimRect.DOAnchorPos(Vector2.zero, 0.5f);
        if (ADManager.InterstitialADLoaded && Random.Range(0f, 1f) <= 0.05f)
        {
            ADManager.Instance.CallInterstitialAD();
        }
    }
    #endregion
    #region 事件
    private void OnClickClose()
    {
      AnimRect.DOAnchorPos(EndPos,0.5f).OnComplete(Disable);
    }
    #endregion
    #region 公开方法
    /// <summary>
    /// Pairs rows and level records by index, so FacilityLevelInfos must follow
    /// DataManager.FacilityList order and be at least as long.
    /// </summary>
    public void LoadData()
    {
        for (int i = 0; i < FacilityItems.Count; i++)
        {
            FacilityItems[i].OnLoadData(GameCore.Instance.FacilityLevelInfos[i]);
        }
    }
    public void OpenDetailDialog(FacilityData data,FacilityLevelInfo info,int l)
    {
        FacilityDialog.SetData(data, info, l);
    }
    #endregion
}
