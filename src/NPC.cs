/*
 * A customer run by a state machine in Update. SetBehaviour gets a waypoint route from NPCPath,
 * which also calls SetBuyItemID to pick the item and the selling panel, and keeps a reversed copy
 * as the exit route. Idle pops the next waypoint and switches to Move. Buying counts down, then
 * starts the exit walk and asks the panel to sell, reporting achievements and tasks when the sale
 * succeeds. ClickCount holds the remaining paid taps.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class NPC : MonoEnhanced
{
    public int ID;
    /// <summary>
    /// Starts at 20. Awake sets it to 0 for IDs below 4006, so only IDs 4006 and up keep taps.
    /// </summary>
    public int ClickCount { get; private set; } = 20;

    [SerializeField]
    private float MoveSpeed = 1.25f;

    [SerializeField]
    private NPCStatus Status;

    [SerializeField]
    private GameObject[] Dialogs;
    private GameObject LastDialog;
    
    private Animator mAnim;

    private List<Transform> MovePath;
    private List<Transform> ExitPath;

    private Vector3 MovePoint;
    private Vector3 OriginPos;

    private float BuyingTimer;
    private NPCData mData;
    private int mBuyItemID;
    private ShelfPanel targetPanel = null;
    private SausagePanel sausagePanel = null;
    private Transform FloatParent;
    private ItemType BuyType;

    private bool IsTrigger;
    private void Awake()
    {
        OriginPos = transform.position;
        mAnim = GetComponent<Animator>();
        MovePath = new List<Transform>();
        ExitPath = new List<Transform>();

        // Needs a scene object named FloatObjParent when the NPC wakes.
        FloatParent = GameObject.Find("FloatObjParent").transform;

        if(ID < 4006)
        {
            ClickCount = 0;
        }
    }

    public void SetBehaviour(ItemType type) 
    {
        // GetPath calls SetBuyItemID on this NPC before it returns, so the item and panel are
        // chosen here as a side effect.
        MovePath.AddRange(NPCPath.Instance.GetPath(type, this));

        // An empty route means the NPC has nowhere to go, so it removes itself instead of idling.
        if(MovePath.Count == 0)
        {
            Destroy(gameObject);
            return;
        }

        // The exit route is the same waypoints in reverse order, so the NPC leaves the way it
        // came.
        ExitPath.AddRange(MovePath);
        ExitPath.Reverse();
        MoveSpeed = UnityEngine.Random.Range(0.65f, 0.95f);

        // IDs 4006 and up count toward the special-customer task.
        if(ID > 4005)
        {
            GameCore.Instance.UpgradeTask(TaskType.SpecailNPC, 1);
        }
       
    }

    public void SetBuyItemID(ItemType type, int id, int facilityId) 
    {
        BuyType = type;
        mBuyItemID = id;

        // Facility 2009 is the sausage machine and uses its own panel type; every other facility
        // goes through GetPanel.
        if (facilityId != (int)FacilityType.Sausage)
        {
            // GetPanel gives null for IDs outside 2001–2005, which leaves both panels null, so
            // OnBuying sells nothing.
            targetPanel = NPCPath.Instance.GetPanel(facilityId);
        }
        else
        {
            sausagePanel = NPCPath.Instance.GetSausagePanel();
        }
    }

    private void Update()
    {
        switch(Status)
        {
            case NPCStatus.Idle:
                OnIdle();
            break;

            case NPCStatus.Move:
                OnMove();
            break;

            case NPCStatus.Exit:
                OnExit();
            break;

            case NPCStatus.Buying:
                OnBuying();
            break;
        }
    }

    private void OnIdle()
    {
        if(MovePath.Count > 0)
        {
            Status = NPCStatus.Move;
            MovePoint = MovePath[0].position;
            MovePath.RemoveAt(0);
            mAnim.SetBool("Walk", true);
        }
    }

    private void OnBuying()
    {
        // Counts down by frame time; the first frame at or below zero ends the purchase.
        BuyingTimer -= Time.deltaTime;

        if(BuyingTimer <= 0)
        {
            // The first exit waypoint is taken at once, so ExitPath must not be empty here.
            MovePoint = ExitPath[0].position;
            ExitPath.RemoveAt(0);
            Status = NPCStatus.Exit;
            mAnim.SetBool("Walk", true);

            // Each SetBuyItemID call assigns only one of the two panels, and the sausage panel is
            // checked first.
            if(sausagePanel)
            {
                if(sausagePanel.OnSell())
                {
                    // The icon is placed 0.45 units above the NPC, converted to screen space. 1088
                    // is the same item ID that NPCPath gives sausage buyers.
                    Vector2 v = RectTransformUtility.WorldToScreenPoint(Camera.main, transform.position + new Vector3(0, 0.45f));
                    UIManager.Instance.CreateFloatIcon(1088, v);
                    GameCore.Instance.UpgradeAchievement(AchievementType.CustomerCount, 1);
                    GameCore.Instance.UpgradeTask(TaskType.RoastSausage, 1);
                    GameCore.Instance.UpgradeTask(TaskType.SellAnyItem, 1);
                    GameCore.Instance.UpgradeTask(TaskType.ReceiveNPC, 1);
                }
            }
            else if(targetPanel)
            {
                if(targetPanel.OnSell(mBuyItemID))
                {
                    Vector2 v = RectTransformUtility.WorldToScreenPoint(Camera.main, transform.position + new Vector3(0, 0.45f));
                    UIManager.Instance.CreateFloatIcon(mBuyItemID, v);

                    GameCore.Instance.UpgradeAchievement(AchievementType.CustomerCount, 1);
                    GameCore.Instance.UpgradeTask(TaskType.SellAnyItem, 1);
                    GameCore.Instance.UpgradeTask(TaskType.ReceiveNPC, 1);

                    // Sausage sales have no per-item achievement.
                    switch(BuyType)
                    {
                        case ItemType.Toy:
                            GameCore.Instance.UpgradeAchievement(AchievementType.SellToy, 1);
                        break;

                        case ItemType.Snack:
                            GameCore.Instance.UpgradeAchievement(AchievementType.SellSnack, 1);
                        break;

                        case ItemType.IceCreame:
                            GameCore.Instance.UpgradeAchievement(AchievementType.SellIcecream, 1);
                        break;
                    }
                }
            }
        }
    }

    public void ClickNPCRich()
    {
        // There is no floor here; NPCManager stops calling this once the count reaches 0.
        ClickCount--;
    }
}
