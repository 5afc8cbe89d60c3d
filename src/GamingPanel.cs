/*
 * Runs the main in-game screen. Init initialises every child panel and wires the menu buttons to
 * handlers that open those panels, and the handlers then collapse the bottom button bar. Each
 * frame, Update moves a trail object with the held pointer. A press that is not over UI is raycast
 * into the 2D scene, and the panel matching the hit Facility's FacilityID is opened. The public
 * methods pass loading, buff, money, popularity and floating-icon calls on to the managers and
 * text labels this panel holds.
 */
using DG.Tweening;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class GamingPanel : MonoEnhanced
{
    #region __Serilized_Field__
    [SerializeField]
    private Text PopularityText;
    [SerializeField]
    private Text MoneyText;
    [SerializeField]
    private EButton GoodsButton;
    [SerializeField]
    private EButton PublicityButton;
    [SerializeField]
    private EButton TaskButton;
    [SerializeField]
    private EButton BuildButton;
    [SerializeField]
    private EButton LotteryButton;
    [SerializeField]
    private EButton ExpandButton;
    [SerializeField]
    private EButton PickupButton;
    [SerializeField]
    private EButton RecordButton;
    [SerializeField]
    private EButton HelpButton;
    [SerializeField]
    private EButton SettingsButton;
    [SerializeField]
    private EButton AddMoneyBTN;
    [SerializeField]
    private EButton AddPopularityBTN;
    [SerializeField]
    private EButton UserButton;
    [SerializeField]
    private RectTransform BottomButtonsRect;
    [SerializeField]
    private RectTransform SelfRect;
    [SerializeField]
    private SettingPanel SettingsPanel;
    [SerializeField]
    private HelpPanel HelpPanel;
    [SerializeField]
    private RecordPanel RecordPanel;
    [SerializeField]
    private LotteryPanel LotteryPanel;
    [SerializeField]
    private ShelfPanel SnacksPanel;
    [SerializeField]
    private ShelfPanel SnacksPanel2;
    [SerializeField]
    private ShelfPanel ToyPanel;
    [SerializeField]
    private ShelfPanel ToyPanel2;
    [SerializeField]
    private ShelfPanel RefrigeratorPanel;
    [SerializeField]
    private ArcadePanel ArcadePanel;
    [SerializeField]
    private TaskPanel TaskPanel;
    [SerializeField]
    private PublicityPanel PublicityPanel;
    [SerializeField]
    private GoodsPanel GoodsPanel;
    [SerializeField]
    private SausagePanel SausagePanel;
    [SerializeField]
    private FacilityPanel ConstructPanel;
    [SerializeField]
    private FacilityManager FacilityManager;
    [SerializeField]
    private BuffManager BuffManager;
    [SerializeField]
    private FloatObjectParent FloatObjectParent;
    [SerializeField]
    private GameObject UserPanel;
    [SerializeField]
    private GameObject DragTrail;
    #endregion

    #region __Unity_Method__

    /// <summary>
    /// Set on a primary-button press and cleared on release. While it is true, Update moves
    /// DragTrail to the pointer every frame.
    /// </summary>
    private bool FollowFinger;
    private float NotchValue;
    /// <summary>
    /// Only y is ever written, so applying this as offsetMax also sets the right offset to 0.
    /// </summary>
    private Vector2 NotchOffset = Vector2.zero;
    private Vector2 DragPos;
    /// <summary>
    /// The child panels are initialised before any click handler is wired, so none of the handlers
    /// can reach a panel whose Init has not run.
    /// </summary>
    public override void Init()
    {
        base.Init();
        SettingsPanel.Init();
        HelpPanel.Init();
        RecordPanel.Init();
        LotteryPanel.Init();
        SnacksPanel.Init();
        SnacksPanel2.Init();
        ToyPanel.Init();
        ToyPanel2.Init();
        RefrigeratorPanel.Init();
        ArcadePanel.Init();
        TaskPanel.Init();
        PublicityPanel.Init();
        GoodsPanel.Init();
        SausagePanel.Init();
        ConstructPanel.Init();
        GoodsButton.SetClickEvent(OnClickGoods);
        PublicityButton.SetClickEvent(OnClickPublicity);
        TaskButton.SetClickEvent(OnClickTask);
        BuildButton.SetClickEvent(OnClickBuild);
        LotteryButton.SetClickEvent(OnClickLottery);
        ExpandButton.SetClickEvent(OnClickExpand);
        PickupButton.SetClickEvent(OnClickPickup);
        RecordButton.SetClickEvent(OnClickRecord);
        HelpButton.SetClickEvent(OnClickHelp);
        SettingsButton.SetClickEvent(OnClickSettings);
        AddMoneyBTN.SetClickEvent(OnClickAddMoneny);
    }

    /// <summary>
    /// Opens help only once across sessions. The HELP_TIP key reads as 1 when it is absent and is
    /// set to 0 after the first display, so later calls do nothing.
    /// </summary>
    public void ShowHelp()
    {
        if (PlayerPrefs.GetInt("HELP_TIP",1)==1)
        {
            HelpPanel.Enable();
            PlayerPrefs.SetInt("HELP_TIP", 0);
        }
    }

    /// <summary>
    /// Moves the panel's top edge down by 150 units for each unit of the stored NOTCH_VALUE. For
    /// example, 0.5 gives offsetMax.y = -75. An absent key reads as 0 and leaves the top edge at 0.
    /// </summary>
    public void NotchFix()
    {
        NotchValue = PlayerPrefs.GetFloat("NOTCH_VALUE",0);
        NotchOffset.y = -NotchValue * 150;
        SelfRect.offsetMax = NotchOffset;
    }

    /// <summary>
    /// The press, release and hold blocks run in that order. On a press frame the trail is shown
    /// and then positioned again by the hold block. On a release frame FollowFinger is already
    /// false, so the trail is hidden without moving.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            FollowFinger = true;
            // ScreenToWorldPoint returns a Vector3, and assigning it to the Vector2 drops z.
            DragPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            DragTrail.SetPosition(DragPos);
            DragTrail.Show();
        }

        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            FollowFinger = false;
            DragTrail.Hide();
        }

        if (FollowFinger)
        {
            DragPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            DragTrail.SetPosition(DragPos);
        }

        // Checks the touch, or the mouse pointer, for UI, so taps that land on a button do not
        // also open a facility behind it.
        if (Input.GetMouseButtonDown(0)&&IsNotOnUI())
        {
            // With a zero direction the ray only reports a collider that contains the pointer's
            // world point, so this works as a point query.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider!=null)
            {
                Facility facility = hit.collider.GetComponent<Facility>();
                // This uses Unity's object-to-bool conversion, which is false for a missing or
                // destroyed component.
                if (facility)
                {
                    // FacilityID is an int compared against casts of the enum. Any ID without a
                    // case, GameBox included, opens nothing.
                    switch (facility.FacilityID)
                    {
                        case (int)FacilityID.ToyShelf0:
                            ToyPanel.Enable();
                            break;
                        case (int)FacilityID.ToyShelf1:
                            ToyPanel2.Enable();
                            break;
                        case (int)FacilityID.SnackShelf0:
                            SnacksPanel.Enable();
                            break;
                        case (int)FacilityID.SnackShelf1:
                            SnacksPanel2.Enable();
                            break;
                        case (int)FacilityID.Refrigerator:
                            RefrigeratorPanel.Enable();
                            break;
                        case (int)FacilityID.Arcade:
                            ArcadePanel.Enable();
                            break;
                        case (int)FacilityID.Sausage:
                            SausagePanel.Enable();
                            break;
                        case (int)FacilityID.GameBox:

                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }
    #endregion

    #region __Basic_Method__

    /// <summary>
    /// Forwards loading to each owner in this fixed sequence. SkinManager is reached through its
    /// singleton rather than a serialized reference.
    /// </summary>
    public void LoadData()
    {
        ConstructPanel.LoadData();
        FacilityManager.CheckStatus();
        FloatObjectParent.LoadMoneyData();
        ToyPanel.LoadData();
        ToyPanel2.LoadData();
        SnacksPanel.LoadData();
        SnacksPanel2.LoadData();
        RefrigeratorPanel.LoadData();
        TaskPanel.LoadData();
        SausagePanel.LoadData();
        SkinManager.Instance.LoadData();
    }

    public void AddBuff(BuffData data)
    {
        BuffManager.AddBuff(data);
    }

    public void CheckFacilities()
    {
        FacilityManager.CheckStatus();
    }
    #endregion

    #region __Private_Method__

    private void OnClickSettings()
    {
        SettingsPanel.Enable();
    }

    private void OnClickHelp()
    {
        HelpPanel.Enable();
    }

    private void OnClickRecord()
    {
        RecordPanel.Enable();
    }

    /// <summary>
    /// Money is cast to long, which drops any fractional part, and then shortened by
    /// Utils.NumberAbbreviation for display.
    /// </summary>
    public void UpdateMoney()
    {
        MoneyText.text = Utils.NumberAbbreviation((long)GameCore.Instance.Money);
    }

    public void CreateFloatIcon(int itemID,Vector2 pos)
    {
        FloatObjectParent.CreateFloatIcon(itemID, pos);
    }

    public List<ShelfMoney> GetIncomeData()
    {
        return FloatObjectParent.GetIncomeData();
    }

    /// <summary>
    /// The label shows the sum of the stored and temporary popularity, so a temporary boost appears
    /// in the figure.
    /// </summary>
    public void UpdatePopularity()
    {
        PopularityText.text = (GameCore.Instance.Popularity+ GameCore.Instance.TmpPopularity).ToString();
    }

    /// <summary>
    /// Slides the bottom bar to x = -100 over 0.25 s. The Expand and Pickup buttons are swapped
    /// only when the tween completes, so after each finished slide exactly one of them is visible.
    /// </summary>
    private void OnClickPickup()
    {
        BottomButtonsRect.DOAnchorPos(new Vector2(-100, 0), 0.25f).OnComplete(()=> 
        {
            ExpandButton.Show();
            PickupButton.Hide();
        });

    }

    /// <summary>
    /// Mirror of OnClickPickup: slides the bar to x = 100 and swaps the two buttons back when the
    /// tween completes.
    /// </summary>
    private void OnClickExpand()
    {
        BottomButtonsRect.DOAnchorPos(new Vector2(100,0),0.25f).OnComplete(() => 
        {
            ExpandButton.Hide();
            PickupButton.Show();
        });
    }

    /// <summary>
    /// When an interstitial is loaded, a uniform draw in [0, 1] of at most 0.05 shows it, about a
    /// 5% chance per click. The panel opens and the bar collapses whether or not the ad plays. The
    /// next four handlers follow the same pattern.
    /// </summary>
    private void OnClickLottery()
    {
        if (ADManager.InterstitialADLoaded && Random.Range(0f,1f)<=0.05f)
        {
            ADManager.Instance.CallInterstitialAD();
        }
        LotteryPanel.Enable();
        OnClickPickup();
    }

    private void OnClickBuild()
    {
        if (ADManager.InterstitialADLoaded && Random.Range(0f, 1f) <= 0.05f)
        {
            ADManager.Instance.CallInterstitialAD();
        }
        ConstructPanel.Enable();
        OnClickPickup();
    }

    private void OnClickTask()
    {
        if (ADManager.InterstitialADLoaded && Random.Range(0f, 1f) <= 0.05f)
        {
            ADManager.Instance.CallInterstitialAD();
        }
        TaskPanel.Enable();
        OnClickPickup();
    }

    private void OnClickPublicity()
    {
        if (ADManager.InterstitialADLoaded && Random.Range(0f, 1f) <= 0.05f)
        {
            ADManager.Instance.CallInterstitialAD();
        }
        PublicityPanel.Enable();
        OnClickPickup();
    }

    private void OnClickGoods()
    {
        if (ADManager.InterstitialADLoaded && Random.Range(0f, 1f) <= 0.05f)
        {
            ADManager.Instance.CallInterstitialAD();
        }
        // Goods uses ShowPanel instead of Enable, so GoodsPanel also runs its slide-in tween.
        GoodsPanel.ShowPanel();
        OnClickPickup();
    }

    /// <summary>
    /// The reward ad plays only if it is loaded. Otherwise a tip is shown and no money is given,
    /// because money is added only in ADMoneyCallback.
    /// </summary>
    private void OnClickAddMoneny()
    {
        if (ADManager.RewardADLoaded)
        {
            ADManager.Instance.CallRewardAD(ADMoneyCallback);
        }
        else
        {
            UIManager.Instance.AddTipMessage("奖励广告加载中...");
        }
    }

    private void ADMoneyCallback()
    {
        UIManager.Instance.AddTipMessage("感谢您的支持!获得10万金钱!");
        // AddMoney is given the fixed amount of 100000 that the tip on the line above announces.
        GameCore.Instance.AddMoney(100000);
    }

    private bool IsNotOnUI()
    {
        // When a touch exists, the first touch's fingerId is checked. Otherwise -1, EventSystem's
        // mouse pointer id, is checked. The method returns the negation, so it is true when the
        // pointer is over no UI object.
        if (!EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
        {
            return true;
        }
        return false;
    }
    #endregion
}
