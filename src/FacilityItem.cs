/*
 * Draws one facility row in FacilityPanel with three tier buttons, three action buttons and three
 * preview images. SetData binds the static data once, choosing preview sprites and hiding tiers 2
 * and 3 for Type 1. OnLoadData then sets each action button from the owned level. Type 0 rows
 * treat owned tiers as skins: a use button switches the skin through SkinManager and saves the
 * choice to GameCore, and the skin in use is disabled. Other rows have a single unlock or upgrade
 * button, and tier and locked-tier buttons open FacilityDialog on a tier index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class FacilityItem:MonoBehaviour
{
    #region 字段
    [SerializeField] private Text TitleLabel;
    [SerializeField] private EButton[] Facilities;
    [SerializeField] private EButton[] EventButtons;
    [SerializeField] private Image[] FacilityViewImgs;
    private FacilityData mData;
    private FacilityPanel mPanel;
    private FacilityLevelInfo mLevelInfo;
    /// <summary>
    /// Filled in SetData and indexed by tier: ActiveEvents open the detail dialog, and UseEvents
    /// select a skin.
    /// </summary>
    private UnityAction[] ActiveEvents;
    private UnityAction[] UseEvents;
    private FacilitySkinData SkinData;//部分功能有皮肤
    #endregion
    #region 限制
    private void Awake()
    {
       Facilities[0].SetClickEvent(OnClickItem1);
       Facilities[1].SetClickEvent(OnClickItem2);
       Facilities[2].SetClickEvent(OnClickItem3);
    }
    #endregion
    #region 公开方法
    public void SetData(FacilityData data,FacilityPanel panel)
    {
        ActiveEvents = new UnityAction[3];
        UseEvents = new UnityAction[3];
        ActiveEvents[0] = OnClickItem1;
        ActiveEvents[1] = OnClickItem2;
        ActiveEvents[2] = OnClickItem3;
        UseEvents[0] = OnClickUse1;
        UseEvents[1] = OnClickUse2;
        UseEvents[2] = OnClickUse3;
        mData = data;
        mPanel = panel;
        // Drops the first two characters of the tier-0 name, so that name must be at least two
        // characters long or Remove throws.
        TitleLabel.text= data.FacilityName[0].Remove(0,2);
        if(mData.Type==1)
        {
            Facilities[1].Hide();
            Facilities[2].Hide();
            EventButtons[1].Hide();
            EventButtons[2].Hide();
        }
        // 2002 and 2004 reuse the sprites of 2001 and 2003. The default case fills only the first
        // image, so images 1 and 2 keep their prefab sprite, though all three are resized below.
        switch(data.FacilityID)
        {
            default:
            FacilityViewImgs[0].sprite = Resources.Load<Sprite>("Images/FacilityIcon/" + data.FacilityID);
            break;
            case 2001:
            FacilityViewImgs[0].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2001_1");
            FacilityViewImgs[1].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2001_2");
            FacilityViewImgs[2].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2001_3");
            break;
            case 2002:
            FacilityViewImgs[0].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2001_1");
            FacilityViewImgs[1].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2001_2");
            FacilityViewImgs[2].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2001_3");
            break;
            case 2003:
            FacilityViewImgs[0].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2003_1");
            FacilityViewImgs[1].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2003_2");
            FacilityViewImgs[2].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2003_3");
            break;
            case 2004:
            FacilityViewImgs[0].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2003_1");
            FacilityViewImgs[1].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2003_2");
            FacilityViewImgs[2].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2003_3");
            break;
            case 2005:
            FacilityViewImgs[0].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2005_1");
            FacilityViewImgs[1].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2005_2");
            FacilityViewImgs[2].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2005_3");
            break;
            case 2006:
            FacilityViewImgs[0].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2006_1");
            FacilityViewImgs[1].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2006_2");
            FacilityViewImgs[2].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2006_3");
            break;
            case 2007:
            FacilityViewImgs[0].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2007_1");
            FacilityViewImgs[1].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2007_2");
            FacilityViewImgs[2].sprite = Resources.Load<Sprite>("Images/FacilityIcon/2007_3");
            break;
        }
            FacilityViewImgs[0].SetNativeSize();
            FacilityViewImgs[1].SetNativeSize();
            FacilityViewImgs[2].SetNativeSize();
    }
    /// <summary>
    /// Must run before any tier click, since the click handlers read mLevelInfo.
    /// </summary>
    public void OnLoadData(FacilityLevelInfo levelInfo)
    {
        mLevelInfo = levelInfo;
        if(mData.Type==0)
        {
          SkinData = GameCore.Instance.GetSkinData(mData.FacilityID);
        }
        if (mLevelInfo.Level>0)
        {
          if(mData.Type==0)
          {
            for (var i = 0; i < 3; i++)
            {
              // Tier i is owned when Level > i; e.g. Level 2 gives use buttons on tiers 0 and 1
              // and, on tier 2, a pending-unlock button that opens its dialog.
              if (mLevelInfo.Level > i)
              {
                //解锁
                EventButtons[i].interactable = true;
                EventButtons[i].SetText("使用");
                EventButtons[i].Show();
                EventButtons[i].SetClickEvent(UseEvents[i], true);
                // With only one owned skin there is nothing to switch to, so its button is
                // disabled.
                if(mLevelInfo.Level == 1)
                {
                  EventButtons[0].interactable = false;    
                }
                //已经使用按钮不能点击
                 EventButtons[ SkinData.Index].interactable = false;    
              }
              else
              {
                EventButtons[i].interactable = true;
                EventButtons[i].SetText("待解锁");
                EventButtons[i].Show();
                EventButtons[i].SetClickEvent(ActiveEvents[i], true);
              }
            }
          }
          else
          {
            // Non-skin rows use only button 0: it is disabled at level 3, and otherwise its click
            // opens the dialog on the next tier to upgrade.
            if (mLevelInfo.Level == 3)
            {
              EventButtons[0].interactable = false;
              EventButtons[0].SetText("已满级");
            }
            else
            {
             EventButtons[0].interactable = true;
             EventButtons[0].SetText("升级");
             EventButtons[0].SetClickEvent(ActiveEvents[0], true);
            }
          }
        }
        else
        {
          // Locked rows show only an unlock button on tier 0; once the facility is owned, the Type
          // 0 loop above shows buttons 1 and 2 again.
          if(mData.Type==0)
          {
            EventButtons[0].SetText("解锁");
            EventButtons[1].Hide();
            EventButtons[2].Hide();
            EventButtons[0].SetClickEvent(ActiveEvents[0], true);
          }
          else
          {
            EventButtons[0].SetText("解锁");
            EventButtons[0].SetClickEvent(ActiveEvents[0], true);
            EventButtons[1].Hide();
            EventButtons[2].Hide();
          }
        }
    }
    #endregion
    #region 事件
    private void OnClickItem1()
    {
        if(mData.Type==0)
        {
          mPanel.OpenDetailDialog(mData, mLevelInfo, 0);
        }
        else
        {
          // Non-skin rows open the next tier to buy, or the last tier once at level 3: Level 1
          // opens index 1, and Level 3 opens index 2.
          mPanel.OpenDetailDialog(mData, mLevelInfo, mLevelInfo.Level==3? mLevelInfo.Level-1 : mLevelInfo.Level);
        }
    }
    private void OnClickItem2()
    {
        mPanel.OpenDetailDialog(mData, mLevelInfo, 1);
    }
    private void OnClickItem3()
    {
        mPanel.OpenDetailDialog(mData, mLevelInfo, 2);
    }
    #endregion
    #region 皮肤事件
    /// <summary>
    /// Each use handler disables its own button, re-enables the other buttons the owned level
    /// allows and stores the new index; this one saves before switching the skin, while the other
    /// two switch first.
    /// </summary>
    private void OnClickUse1()
    {
        EventButtons[0].interactable=false;
        if(mLevelInfo.Level>=2)
        {
           EventButtons[1].interactable=true; 
        }
        if(mLevelInfo.Level==3)
        {
           EventButtons[2].interactable=true; 
        }
        SkinData.Index=0;
        GameCore.Instance.UpdateSkinData(SkinData);
        SkinManager.Instance.SwitchSkin(mData.FacilityID,0);
    }
    private void OnClickUse2()
    {
        EventButtons[1].interactable=false;
        EventButtons[0].interactable=true;
        if(mLevelInfo.Level==3)
        {
           EventButtons[2].interactable=true; 
        }
        SkinData.Index=1;
        SkinManager.Instance.SwitchSkin(mData.FacilityID,1);
        GameCore.Instance.UpdateSkinData(SkinData);
    }
    /// <summary>
    /// Bound only when Level is 3, so buttons 0 and 1 are re-enabled without a level check.
    /// </summary>
    private void OnClickUse3()
    {
        EventButtons[0].interactable=true;
        EventButtons[1].interactable=true;
        EventButtons[2].interactable=false;
        SkinData.Index=2;
        SkinManager.Instance.SwitchSkin(mData.FacilityID,2);
        GameCore.Instance.UpdateSkinData(SkinData);
    }
    #endregion
}
