/*
 * Shows one tier of a facility in a popup and runs its unlock or upgrade purchase. FacilityPanel
 * passes in the facility's data, its level record and the tier index to view. SetData fills the
 * labels, icon and action button from arrays indexed by that tier. A purchase checks money and
 * popularity against arrays indexed by the owned level, deducts the price and raises the level in
 * both the record and mLevel. It then reports the change to GameCore, reloads the panel,
 * recomputes income and popularity, checks achievements and closes. Owned levels run from 0
 * (locked) to 3.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class FacilityDialog:MonoEnhanced
{
    #region 字段
    [SerializeField] private EButton SelfButton;
    [SerializeField] private EButton EventButton;
    [SerializeField] private Text NameLabel;
    [SerializeField] private Text DesLabel;
    [SerializeField] private Text AttrAndCondLabel;
    [SerializeField] private Image FacilityImg;
    [SerializeField] private FacilityPanel MainPanel;
    /// <summary>
    /// mInfo is the level record received from the panel; mLevel mirrors its Level and is the index
    /// the purchase handlers use for the price and requirement arrays.
    /// </summary>
    private FacilityData mData;
    private FacilityLevelInfo mInfo;
    private int mLevel;
    #endregion
    #region 私有方法
    /// <summary>
    /// The event button starts on an empty handler until SetData rebinds it to unlock or upgrade,
    /// and the dialog stays hidden until SetData enables it.
    /// </summary>
    private void Awake()
    {
       SelfButton.SetClickEvent(Disable);
       EventButton.SetClickEvent(OnClickEvent);
       Disable();
    }
    #endregion
    #region 公开方法
    /// <summary>
    /// infolevel is the 0-based tier being viewed, which can differ from the owned level
    /// info.Level; name, description, icon and attribute lines follow the viewed tier, while the
    /// button's label and price follow the owned level.
    /// </summary>
    public void SetData(FacilityData data,FacilityLevelInfo info,int infolevel)
    {
        Enable();
        mData = data;
        mInfo = info;
        mLevel = info.Level;
        NameLabel.text = data.FacilityName[infolevel];
        DesLabel.text = data.Description[infolevel];
        // IDs of 2008 and above use one icon for every tier; lower IDs load a per-tier file, e.g.
        // ID 2003 viewed at tier index 1 loads "Images/FacilityIcon/2003_2".
        if(mData.FacilityID>=2008)
        {
            FacilityImg.sprite = Resources.Load<Sprite>("Images/FacilityIcon/" + mData.FacilityID);
        }
        else
        {
            FacilityImg.sprite = Resources.Load<Sprite>("Images/FacilityIcon/" + mData.FacilityID + "_" + (infolevel + 1)); 
        }
        FacilityImg.SetNativeSize();
        TakeAttrDes(infolevel);
        // For IDs below 2008 the button appears only on the tier that is next to buy: with owned
        // level 1 it shows on tier index 1 and hides on tiers 0 and 2.
        if(mData.FacilityID<2008)
        {
            if(info.Level==infolevel)
            {
                EventButton.Show();
                EventButton.interactable=true;
            }
            else
            {
                EventButton.Hide();
                EventButton.interactable=false;
            }
        }
        else
        {
           EventButton.Show();
           EventButton.interactable=true; 
        }
        // The owned level decides the action: 0 unlocks at UnlockPrice[0], 1 and 2 upgrade at
        // UnlockPrice[mLevel], and 3 hides the button whatever the visibility step above chose.
        if (mLevel == 0)
        {
            EventButton.SetText("解锁("+data.UnlockPrice[0]+")");
            EventButton.SetClickEvent(OnUnlock, true);
            // Tiers past the first cannot be unlocked directly; this matters for IDs of 2008 and
            // above, whose button is shown on every tier.
            if(infolevel>=1)
            {
               EventButton.interactable=false; 
            }
        }
        else if (mLevel<3)
        {
            EventButton.SetText("升级("+data.UnlockPrice[mLevel]+")");
            EventButton.SetClickEvent(OnClickUpgrade, true);
            // Blocks buying while viewing a tier beyond the next one, e.g. owned level 1 viewing
            // tier index 2.
            if(mLevel<=infolevel-1)
            {
              EventButton.interactable=false; 
            }
            
        }
        else
        {
            EventButton.Hide();
        }
        
    }
    #endregion
    #region 事件
    private void OnClickEvent()
    {
        
    }
    /// <summary>
    /// Money is checked before popularity, so a player short on both sees the money prompt. On
    /// success the level is set to 1 before TakeAttrDes, the GameCore report and the panel reload
    /// run, so each of them sees the unlocked state. The all-unlocked achievement is checked only
    /// after that report.
    /// </summary>
    private void OnUnlock()
    {
       if(GameCore.Instance.Money>=mData.UnlockPrice[0])
       {
        if(GameCore.Instance.Popularity>=mData.PopularityRequires[0])
        {
        UIManager.Instance.AddTipMessage("解锁成功");
        GameCore.Instance.AddMoney(-mData.UnlockPrice[0]);
        EventButton.SetText("升级(" + mData.UnlockPrice[mLevel] + ")");
        EventButton.SetClickEvent(OnClickUpgrade, true);
        mInfo.Level=1;
        mLevel=1;
        TakeAttrDes(mLevel);
        GameCore.Instance.OnUpgradeFacility(mInfo);
        MainPanel.LoadData();
        UIManager.Instance.RefreshFacilitites();
        GameCore.Instance.CalculateMinutesIncome();
        GameCore.Instance.CalculatePopularity();
        if(CheckFacilityUnlock())
        {
            GameCore.Instance.UpgradeAchievement(AchievementType.UnlockAllFacitiy, 1);
        }
        Disable();
        }
        else
        {
         UIManager.Instance.AddTipMessage("人气不足");
        }
       }
       else
       {
         UIManager.Instance.SetMessage("金钱不足!\n是否观看广告获取金钱?");
       }
        
    }
    /// <summary>
    /// Price and popularity requirement are indexed by the owned level before it is incremented, so
    /// going from level 1 to 2 costs UnlockPrice[1].
    /// </summary>
    private void OnClickUpgrade()
    {
        if(GameCore.Instance.Money>=mData.UnlockPrice[mLevel])
        {
            if(GameCore.Instance.Popularity>=mData.PopularityRequires[mLevel])
            {
             UIManager.Instance.AddTipMessage("升级成功");
             GameCore.Instance.AddMoney(-mData.UnlockPrice[mLevel]);
             mInfo.Level+=1;
             mLevel+=1;
             // mLevel-1 is the tier just bought; because it is now below mLevel, TakeAttrDes adds
             // no requirement line.
             TakeAttrDes(mLevel-1);
             // At level 3 there is no further price to show, so the button is only disabled.
             if(mLevel!=3)
             {
               EventButton.SetText("升级(" + mData.UnlockPrice[mLevel] + ")"); 
             }
             else
             {
                EventButton.interactable=false; 
             }
             GameCore.Instance.OnUpgradeFacility(mInfo);
             MainPanel.LoadData();
             GameCore.Instance.CalculateMinutesIncome();
             GameCore.Instance.CalculatePopularity();
             // Per-facility achievements are checked after the new level has been reported to
             // GameCore, whose FacilityLevelInfos they read.
             CheckAchievement();
             if(CheckFacilityLevelMax())
             {
               GameCore.Instance.UpgradeAchievement(AchievementType.FullLevelFacility, 1);
             }
             Disable();
            }
            else
            {
               UIManager.Instance.AddTipMessage("人气不足");
            }
            
        }
        else
        {
          UIManager.Instance.SetMessage("金钱不足!\n是否观看广告获取金钱?");
        }
    }
    #endregion
    #region 私有方法
    /// <summary>
    /// Lists only the positive bonuses of the given tier. The red requirement line appears only for
    /// tiers not yet owned (infolevel &gt;= mLevel). For Type 0 it also needs a requirement above
    /// zero, while other types show it even at zero. E.g. with mLevel 1, tier 0 gets no line and
    /// tiers 1 and 2 do.
    /// </summary>
    private void TakeAttrDes(int infolevel)
    {
        StringBuilder Des=new StringBuilder();
        if(mData.AddPopularity[infolevel]>0)
        {
          Des.AppendLine("+"+mData.AddPopularity[infolevel]+"人气"); 
        }
        if(mData.AdditionalProfit[infolevel]>0)
        {
          Des.AppendLine("+"+mData.AdditionalProfit[infolevel]+"额外收益每分钟"); 
        }
        if(mData.ProfitMax[infolevel]>0)
        {
          Des.AppendLine("+"+mData.ProfitMax[infolevel]+"最大收益"); 
        }
        if(mData.Type==0)
        {
            if(mData.PopularityRequires[infolevel]>0&&infolevel>=mLevel)
            { 
              Des.AppendLine("<color=red>要求人气达到" + mData.PopularityRequires[infolevel]+"</color>");
            }
        }
        else
        {
            if(infolevel>=mLevel)
            {
              Des.AppendLine("<color=red>要求人气达到" + mData.PopularityRequires[infolevel] + "</color>");
            }
            
        }
        AttrAndCondLabel.text = Des.ToString();
    }
    /// <summary>
    /// True only when no facility is at level 0; an empty list also gives true.
    /// </summary>
    private static bool CheckFacilityUnlock()
    {
        foreach (var item in GameCore.Instance.FacilityLevelInfos)
        {
            if (item.Level == 0)
                return false;
        }
        return true;
    }
    /// <summary>
    /// True only when every facility is at level 3.
    /// </summary>
    private static bool CheckFacilityLevelMax()
    {
        foreach (var item in GameCore.Instance.FacilityLevelInfos)
        {
            if(item.Level != 3)
                return false;
        }
        return true;
    }
    /// <summary>
    /// Maps facility IDs to fixed positions in FacilityLevelInfos: 2001 and 2002 to 0 and 1, 2003
    /// and 2004 to 2 and 3, 2005 to 4, 2008 to 7, and 2009 to 8. That list must keep this order.
    /// Paired facilities award only once both reach level 3, and other IDs award nothing.
    /// </summary>
    private void CheckAchievement()
    {
        switch(mData.FacilityID)
        {
            case 2001:
            case 2002:
            if(GameCore.Instance.FacilityLevelInfos[0].Level == 3&&GameCore.Instance.FacilityLevelInfos[1].Level == 3)
              {         
                GameCore.Instance.UpgradeAchievement(AchievementType.UnlockToyF, 1);
              }
              break;
            case 2003:
            case 2004:
            if(GameCore.Instance.FacilityLevelInfos[2].Level == 3&&GameCore.Instance.FacilityLevelInfos[3].Level == 3)
              {         
                GameCore.Instance.UpgradeAchievement(AchievementType.UnlockSnackF, 1);
              }
              break;
            case 2005:
            if(GameCore.Instance.FacilityLevelInfos[4].Level == 3)
              {         
                GameCore.Instance.UpgradeAchievement(AchievementType.UnlockRefrigerator, 1);
              }
            break;
            case 2008:
            if(GameCore.Instance.FacilityLevelInfos[7].Level == 3)
              {         
                GameCore.Instance.UpgradeAchievement(AchievementType.UnlockArcade, 1);
              }
            break;
            case 2009:
            if(GameCore.Instance.FacilityLevelInfos[8].Level == 3)
              {         
                GameCore.Instance.UpgradeAchievement(AchievementType.UnlockSausag, 1);
              }
            break;
        }
    }
    #endregion
}
