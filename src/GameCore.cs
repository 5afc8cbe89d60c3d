using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Everything the game saves, as one JSON under GameCore's SAVE_KEY in PlayerPrefs.
/// </summary>
[Serializable]
public class GameSaveData
{
    /// <summary>
    /// Unix seconds of the last save; the offline arcade income counts the whole minutes since.
    /// </summary>
    public long SaveTime;
    public double Money;
    public List<FacilityLevelInfo> FacilityLevelInfos = new List<FacilityLevelInfo>();
    public List<FacilitySkinData> FacilitySkinDatas = new List<FacilitySkinData>();
    public List<int> UnlockToyItems = new List<int>();
    public List<int> UnlockSnackItems = new List<int>();
    public List<int> UnlockIcecreamItems = new List<int>();
    public List<ShelfGridData> ToyGrids = new List<ShelfGridData>();
    public List<ShelfGridData> ToyGrids2 = new List<ShelfGridData>();
    public List<ShelfGridData> SnackGrids = new List<ShelfGridData>();
    public List<ShelfGridData> SnackGrids2 = new List<ShelfGridData>();
    public List<ShelfGridData> IcecreamGrids = new List<ShelfGridData>();
    public List<StockItemData> StockItems = new List<StockItemData>();
    public StockItemData SausageStock = new StockItemData() { ItemID = 1088, Type = ItemType.Sausage };
    public List<ShelfMoney> ShelfMoneyList = new List<ShelfMoney>();
    public ArcadeData ArcadeSaveData = new ArcadeData();
    public List<AchievementSaveData> AchievementSaveDatas = new List<AchievementSaveData>();
    /// <summary>
    /// Day the daily tasks were chosen, as yyyy-MM-dd.
    /// </summary>
    public string TaskDate;
    public List<DailyTaskSaveData> DailyTasks = new List<DailyTaskSaveData>();
}

[Serializable]
public class DailyTaskSaveData
{
    public int ID;
    public int Progress;
    public bool Paid;
}

/// <summary>
/// The game state: the save, the money, popularity and arcade income worked out from it, the daily
/// tasks and the achievement events.
/// </summary>
public class GameCore : SingletonMono<GameCore>
{
    #region 字段
    private const string SAVE_KEY = "SAVE_DATA";
    private const int START_MONEY = 5000;

    public bool Gaming { get; private set; }
    public int Popularity { get; private set; }
    /// <summary>
    /// The buffs' part, added and taken away by them.
    /// </summary>
    public int TmpPopularity;
    public int MinutesIncome { get; private set; }
    public int MaxIncome { get; private set; }
    public List<IAchievementUpdater> AchievementUpdaters { get; private set; }

    private GameSaveData mData;
    private ArcadePanel mArcadePanel;
    private float mArcadeTimer;
    private bool mChanged;
    #endregion

    #region 存档
    // Read from the save; the lists are null until LoadGame.
    public double Money { get { return mData.Money; } }
    public List<FacilityLevelInfo> FacilityLevelInfos { get { return mData?.FacilityLevelInfos; } }
    public List<FacilitySkinData> FacilitySkinDatas { get { return mData?.FacilitySkinDatas; } }
    public List<int> UnlockToyItems { get { return mData?.UnlockToyItems; } }
    public List<int> UnlockSnackItems { get { return mData?.UnlockSnackItems; } }
    public List<int> UnlockIcecreamItems { get { return mData?.UnlockIcecreamItems; } }
    public List<ShelfGridData> ToyGrids { get { return mData?.ToyGrids; } }
    public List<ShelfGridData> ToyGrids2 { get { return mData?.ToyGrids2; } }
    public List<ShelfGridData> SnackGrids { get { return mData?.SnackGrids; } }
    public List<ShelfGridData> SnackGrids2 { get { return mData?.SnackGrids2; } }
    public List<ShelfGridData> IcecreamGrids { get { return mData?.IcecreamGrids; } }
    public List<StockItemData> StockItems { get { return mData?.StockItems; } }
    public StockItemData SausageStock { get { return mData?.SausageStock; } }
    public List<ShelfMoney> ShelfMoneyList { get { return mData?.ShelfMoneyList; } }
    public ArcadeData ArcadeSaveData { get { return mData?.ArcadeSaveData; } }
    public List<AchievementSaveData> AchievementSaveDatas { get { return mData?.AchievementSaveDatas; } }
    #endregion

    #region 私有方法
    /// <summary>
    /// Also writes what the last frame changed after GameCore's Update.
    /// </summary>
    private void OnApplicationQuit()
    {
        Write();
    }

    private void Update()
    {
        // A change can go on after its Save (a bubble zeroes its income after AddMoney), so the
        // save is written on the frame after the changes.
        Write();

        if (!Gaming || !IsUnlockFacility((int)FacilityID.Arcade))
        {
            return;
        }
        mArcadeTimer += Time.deltaTime;
        if (mArcadeTimer >= 60f)
        {
            mArcadeTimer -= 60f;
            AddArcadeIncome(1);
        }
    }

    /// <summary>
    /// Free facilities (first price 0) at level 1 with look 0, free items unlocked, and each shelf
    /// with as many empty slots as its highest level allows.
    /// </summary>
    private void NewGame()
    {
        mData = new GameSaveData();
        mData.Money = START_MONEY;
        mData.SaveTime = DateTimeOffset.Now.ToUnixTimeSeconds();
        foreach (var facility in DataManager.Instance.FacilityList)
        {
            mData.FacilityLevelInfos.Add(new FacilityLevelInfo() { ID = facility.FacilityID, Level = facility.UnlockPrice[0] == 0 ? 1 : 0 });
            if (facility.Type == 0)
            {
                mData.FacilitySkinDatas.Add(new FacilitySkinData() { ID = facility.FacilityID, Index = 0 });
            }
            List<ShelfGridData> grids = GetShelfGrids(facility.FacilityID);
            for (int i = 0; grids != null && i < facility.UnlockShelf.Max(); i++)
            {
                grids.Add(new ShelfGridData());
            }
        }
        foreach (var item in DataManager.Instance.ItemList)
        {
            if (item.UnlockPrice == 0)
            {
                GetUnlockItems(item.Type)?.Add(item.ItemID);
            }
        }
    }

    /// <summary>
    /// Sausage needs no unlock and has no list.
    /// </summary>
    private List<int> GetUnlockItems(ItemType type)
    {
        switch (type)
        {
            case ItemType.Snack: return UnlockSnackItems;
            case ItemType.IceCreame: return UnlockIcecreamItems;
            case ItemType.Toy: return UnlockToyItems;
        }
        return null;
    }

    /// <summary>
    /// One column summed over the owned facilities: type 0 takes the value of the look in use, the
    /// others that of their level.
    /// </summary>
    private int SumFacilities(Func<FacilityData, List<int>> column)
    {
        int sum = 0;
        foreach (var info in FacilityLevelInfos)
        {
            if (info.Level > 0)
            {
                FacilityData data = DataManager.Instance.GetFacilityData(info.ID);
                sum += column(data)[data.Type == 0 ? GetSkinData(info.ID).Index : info.Level - 1];
            }
        }
        return sum;
    }

    /// <summary>
    /// Minutes of arcade income, up to MaxIncome, shown on the arcade panel.
    /// </summary>
    private void AddArcadeIncome(long minutes)
    {
        long total = Math.Min(MaxIncome, ArcadeSaveData.TotalIncome + minutes * MinutesIncome);
        if (total > ArcadeSaveData.TotalIncome)
        {
            ArcadeSaveData.TotalIncome = (int)total;
            Save();
        }
        if (ArcadeSaveData.TotalIncome > 0)
        {
            mArcadePanel.SetMoneyLabel(ArcadeSaveData.TotalIncome);
        }
    }

    /// <summary>
    /// Five tasks a day, the same all day and after a restart; a new calendar day chooses again.
    /// </summary>
    private void ChooseDailyTasks()
    {
        string today = DateTime.Now.Date.ToString("yyyy-MM-dd");
        if (mData.TaskDate == today)
        {
            return;
        }
        mData.TaskDate = today;
        mData.DailyTasks.Clear();
        foreach (var task in DataManager.Instance.GetDailyTasks())
        {
            mData.DailyTasks.Add(new DailyTaskSaveData() { ID = task.TaskID });
        }
        Save();
    }

    /// <summary>
    /// Writes the save when something changed since the last write.
    /// </summary>
    private void Write()
    {
        if (!mChanged)
        {
            return;
        }
        mChanged = false;
        mData.SaveTime = DateTimeOffset.Now.ToUnixTimeSeconds();
        PlayerPrefs.SetString(SAVE_KEY, JsonUtility.ToJson(mData));
        PlayerPrefs.Save();
    }
    #endregion

    #region 公开方法
    /// <summary>
    /// Runs before DataManager.Init, so it reads no table; LoadGame loads the save.
    /// </summary>
    public override void Init()
    {
        base.Init();
        AchievementUpdaters = new List<IAchievementUpdater>();
    }

    public void SetArcadePanel(ArcadePanel panel)
    {
        mArcadePanel = panel;
    }

    /// <summary>
    /// Loads the save (or starts a new game), shows it and adds the arcade income of the minutes
    /// away. A second call does nothing.
    /// </summary>
    public void LoadGame()
    {
        if (mData != null)
        {
            return;
        }
        string json = PlayerPrefs.GetString(SAVE_KEY, "");
        if (string.IsNullOrEmpty(json))
        {
            NewGame();
        }
        else
        {
            mData = JsonUtility.FromJson<GameSaveData>(json);
        }
        long minutesAway = (DateTimeOffset.Now.ToUnixTimeSeconds() - mData.SaveTime) / 60;

        UIManager.Instance.LoadUIData();
        // The bubbles took the saved income; from here the save holds their own ShelfMoney objects.
        mData.ShelfMoneyList = UIManager.Instance.GetIncomeData();
        UIManager.Instance.RefreshMoney();
        CalculatePopularity();
        CalculateMinutesIncome();
        if (IsUnlockFacility((int)FacilityID.Arcade))
        {
            AddArcadeIncome(minutesAway);
        }
        Save();
    }

    public void OnGameBegining()
    {
        Gaming = true;
        AudioManager.Instance.PlayBGM(0);
    }

    /// <summary>
    /// Marks the save to be written on the next Update.
    /// </summary>
    public void Save()
    {
        mChanged = true;
    }

    public void AddMoney(double count)
    {
        mData.Money += count;
        UIManager.Instance.RefreshMoney();
        Save();
    }

    public void CalculatePopularity()
    {
        int popularity = SumFacilities(data => data.AddPopularity);
        foreach (var id in UnlockToyItems.Concat(UnlockSnackItems).Concat(UnlockIcecreamItems))
        {
            popularity += DataManager.Instance.GetItemData(id).AddPopularity;
        }
        Popularity = popularity;
        UIManager.Instance.RefreshPopularity();
    }

    public void CalculateMinutesIncome()
    {
        MinutesIncome = SumFacilities(data => data.AdditionalProfit);
        MaxIncome = SumFacilities(data => data.ProfitMax);
    }

    public FacilityLevelInfo GetFacilityLevelInfo(int id)
    {
        return FacilityLevelInfos.Find(info => info.ID == id);
    }

    public bool IsUnlockFacility(int id)
    {
        return GetFacilityLevelInfo(id).Level > 0;
    }

    /// <summary>
    /// info is the entry of FacilityLevelInfos, already changed.
    /// </summary>
    public void OnUpgradeFacility(FacilityLevelInfo info)
    {
        Save();
    }

    public FacilitySkinData GetSkinData(int id)
    {
        return FacilitySkinDatas.Find(skin => skin.ID == id);
    }

    /// <summary>
    /// data is the entry GetSkinData gave, already changed.
    /// </summary>
    public void UpdateSkinData(FacilitySkinData data)
    {
        Save();
    }

    public void UnlockItem(ItemData data)
    {
        List<int> items = GetUnlockItems(data.Type);
        if (items != null && !items.Contains(data.ItemID))
        {
            items.Add(data.ItemID);
        }
        CalculatePopularity();
        Save();
    }

    /// <summary>
    /// 2001 and 2002 toy shelves, 2003 and 2004 snack shelves, 2005 the refrigerator; else null.
    /// </summary>
    public List<ShelfGridData> GetShelfGrids(int facilityID)
    {
        switch (facilityID)
        {
            case 2001: return ToyGrids;
            case 2002: return ToyGrids2;
            case 2003: return SnackGrids;
            case 2004: return SnackGrids2;
            case 2005: return IcecreamGrids;
        }
        return null;
    }

    /// <summary>
    /// Adds the count to the entry of that item, or a new entry; a negative count takes away, and an
    /// entry left at 0 is removed.
    /// </summary>
    public void UpdateStockItem(StockItemData data)
    {
        StockItemData stock = StockItems.Find(item => item.ItemID == data.ItemID);
        if (stock == null)
        {
            stock = new StockItemData() { ItemID = data.ItemID, Type = data.Type };
            StockItems.Add(stock);
        }
        stock.Count += data.Count;
        if (stock.Count <= 0)
        {
            StockItems.Remove(stock);
        }
        Save();
    }

    public void UpgradeAchievement(AchievementType type, int count)
    {
        foreach (var updater in AchievementUpdaters)
        {
            updater.UpdateData(type, count);
        }
    }

    public void UpdateAchievement(AchievementSaveData data)
    {
        AchievementSaveData saved = AchievementSaveDatas.Find(item => item.ID == data.ID);
        if (saved == null)
        {
            saved = new AchievementSaveData() { ID = data.ID };
            AchievementSaveDatas.Add(saved);
        }
        saved.Level = data.Level;
        saved.Progress = data.Progress;
        Save();
    }

    /// <summary>
    /// Counts toward today's tasks of this type; a task reaching its count pays its reward once.
    /// </summary>
    public void UpgradeTask(TaskType type, int count)
    {
        ChooseDailyTasks();
        foreach (var task in mData.DailyTasks)
        {
            DailyTaskData data = DataManager.Instance.GetTaskData(task.ID);
            if (data.Type != type || task.Paid)
            {
                continue;
            }
            task.Progress += count;
            if (task.Progress >= data.TaskCount)
            {
                task.Paid = true;
                UIManager.Instance.AddTipMessage("完成每日任务:" + data.TaskName + "!获得" + data.RewardCount + "金钱!");
                AddMoney(data.RewardCount);
            }
            Save();
        }
    }
    #endregion
}
