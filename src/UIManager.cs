/*
 * Singleton front for the UI. The first instance's Awake initializes the core managers and sizes
 * the camera, and Start runs Init, which sets up the panels and shows the title screen. Most
 * public methods forward to GamingPanel, MessagePanel or TipBar.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIManager : MonoEnhanced
{
    [SerializeField]
    private BeginPanel  BeginPanel;
    [SerializeField]
    private GamingPanel GamingPanel;
    [SerializeField]
    private LoadingPanel LoadingPanel;
    [SerializeField]
    private MessagePanel MessagePanel;
    [SerializeField]
    private TipBar TipBar;

    [SerializeField]
    private ProtocolPanel ProtocolPanel;

    public static UIManager Instance { get; private set; }

    private void Awake()
    {
        // A later copy destroys itself and returns before any setup, so the managers are
        // initialized once.
        if(Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        GameCore.Instance.Init();
        CoroutineAssistant.Instance.Init();
        DataManager.Instance.Init();
        AudioManager.Instance.Init();
        TipBar.Init();

        float height  = Screen.height;
        // Below 1910 pixels, factor cancels offset and size is always 5; for example, 1080 gives 5
        // × 0.5625 × 1.778 = 5. At 1910 or more, size is 5 × height / 1920, so 2400 gives 6.25.
        float factor  = height < 1910f ? 1920 / height : 1f;
        float offset  = height / 1920;
        float size    = 5f * offset * factor;
        Debug.Log($"factor:{ factor }, offset:{ offset },size:{ size }"); 

        Camera.main.orthographicSize = size;
    }

    private void Start()
    {
        Init();
    }

    public override void Init()
    {
        base.Init();
        BeginPanel.Init();
        GamingPanel.Init();
        LoadingPanel.Init();
        MessagePanel.Init();

        // The loading panel starts hidden and the title screen is shown first.
        LoadingPanel.Disable();
        SwitchUI(0);

        NotchFix();
    }


    public void ShowpHelp()
    {
        GamingPanel.ShowHelp();
    }

    /// <summary>
    /// 0 shows the title screen and 1 shows the gaming panel; any other value changes nothing.
    /// </summary>
    public void SwitchUI(int index)
    {
        switch(index)
        {
            case 0:
                BeginPanel.Enable();
                GamingPanel.Disable();
                break;

            case 1:
                BeginPanel.Disable();
                GamingPanel.Enable();
                break;
        }
    }

    public void LoadGamingScene()
    {
        LoadingPanel.OnLoadScene();
    }

    private void Update()
    {
    }

    public void NotchFix()
    {
        GamingPanel.NotchFix();
    }

    public void RefreshMoney()
    {
        GamingPanel.UpdateMoney();
    }

    public void RefreshPopularity()
    {
        GamingPanel.UpdatePopularity();
    }

    public void SetMessage(string content)
    {
        MessagePanel.SetADMessage(content);
    }

    public void SetMessage(string content, Action callback)
    {
        MessagePanel.SetADMessage(content, callback);
    }

    public void AddTipMessage(string msg)
    {
        TipBar.AddMessage(msg);
    }


    public void LoadUIData()
    {
        GamingPanel.LoadData();
    }

    public List<ShelfMoney> GetIncomeData()
    {
        return GamingPanel.GetIncomeData();
    }

    public void RefreshFacilitites()
    {
        GamingPanel.CheckFacilities();
    }

    public void AddBuff(BuffData data)
    {
        GamingPanel.AddBuff(data);
    }

    public void CreateFloatIcon(int itemID, Vector2 pos)
    {
        GamingPanel.CreateFloatIcon(itemID, pos);
    }
}
