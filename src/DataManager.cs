/*
 * Parses comma-separated text assets from Resources into in-memory lists of game data at Init,
 * then serves lookups by ID with linear scans that return null when nothing matches. Each loader
 * splits its asset on newlines and every line on commas, and some columns hold several values
 * separated by '|'. Init has to run before any getter, because the lists are created there, and
 * GetDailyTasks draws five distinct entries at random from the loaded task list.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class DataManager : SingletonMono<DataManager>
{
    /// <summary>
    /// Each of these lists is null until Init creates it, and rows are added in the order they
    /// appear in the asset.
    /// </summary>
    public List<ItemData> ItemList
    {
        get;
        private set;
    }

    public List<LotteryData> LotteryList
    {
        get;
        private set;
    }

    public List<FacilityData> FacilityList
    {
        get;
        private set;
    }

    public List<FacilityUpgradeInfo> FacilityUpgradeInfos
    {
        get;
        private set;
    }

    public List<NPCData> NPCDatas
    {
        get;
        private set;
    }

    public List<DailyTaskData> DailyTaskDatas
    {
        get;
        private set;
    }

    public List<Achievement> Achievements
    {
        get;
        private set;
    }

    public List<BuffData> BuffDatas
    {
        get;
        private set;
    }

    public override void Init()
    {
        base.Init();
        this.ItemList = new List<ItemData>();
        this.LotteryList = new List<LotteryData>();
        this.FacilityList = new List<FacilityData>();
        this.FacilityUpgradeInfos = new List<FacilityUpgradeInfo>();
        this.NPCDatas = new List<NPCData>();
        this.DailyTaskDatas = new List<DailyTaskData>();
        this.Achievements = new List<Achievement>();
        this.BuffDatas = new List<BuffData>();
        // No loader reads another loader's list, so this order only decides which malformed asset
        // surfaces its exception first.
        this.LoadItemData();
        this.LoadLotteryInfo();
        this.LoadNPCData();
        this.LoadFacilityData();
        this.LoadAchievementData();
        this.LoadTaskData();
        this.LoadBuffData();
        // Called once parsing is done, since only the parsed values are kept and the text assets
        // themselves are no longer held by this class.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Returns the first row whose ItemID matches, so if the data holds duplicate IDs the earlier
    /// row wins.
    /// </summary>
    public ItemData GetItemData(int id)
    {
        foreach (var data in this.ItemList)
        {
            if (data.ItemID == id)
            {
                return data;
            }
        }
        return null;
    }

    public FacilityData GetFacilityData(int id)
    {
        foreach (var data in this.FacilityList)
        {
            if (data.FacilityID == id)
            {
                return data;
            }
        }
        return null;
    }

    public FacilityUpgradeInfo GetFacilityUpgradeData(int id)
    {
        foreach (var data in this.FacilityUpgradeInfos)
        {
            if (data.FacilityID == id)
            {
                return data;
            }
        }
        return null;
    }

    private void LoadItemData()
    {
        // Only '\n' is split on, so a trailing newline gives an empty last line whose int.Parse
        // throws FormatException and stops Init. Every row needs ten columns, and ItemDes, as the
        // last column, keeps any '\r' left by Windows line endings.
        string[] raw = Resources.Load<TextAsset>("Datas/Items").text.Split('\n');
        for (int i = 0; i < raw.Length; i++)
        {
            string[] array = raw[i].Split(',');
            ItemData data = new ItemData();
            // Worked row: "1001,Ball,0,0,5,10,0,0,1,Toy" gives ItemID 1001, Type (ItemType)0,
            // ItemSellPrice 5, ItemPrice 10, AddPopularity 1 and ItemDes "Toy".
            data.ItemID = int.Parse(array[0]);
            data.ItemName = array[1];
            // The cast does no range check, so a number with no matching ItemType member is stored
            // as is.
            data.Type = (ItemType)int.Parse(array[2]);
            data.HideItem = int.Parse(array[3]);
            data.ItemSellPrice = int.Parse(array[4]);
            data.ItemPrice = int.Parse(array[5]);
            data.UnlockPrice = int.Parse(array[6]);
            data.UnlockPopularity = int.Parse(array[7]);
            data.AddPopularity = int.Parse(array[8]);
            data.ItemDes = array[9];
            this.ItemList.Add(data);
        }
    }

    void LoadLotteryInfo()
    {
        // Columns: ID, name, probability. Decimals are read with a point whatever the device locale.
        string[] raw = Resources.Load<TextAsset>("Datas/Lottery").text.Split('\n');
        for (int i = 0; i < raw.Length; i++)
        {
            string[] array = raw[i].Split(',');
            LotteryData data = new LotteryData();
            data.ID = int.Parse(array[0]);
            data.Name = array[1];
            data.Probability = float.Parse(array[2], CultureInfo.InvariantCulture);
            this.LotteryList.Add(data);
        }
    }

    void LoadNPCData()
    {
        string[] raw = Resources.Load<TextAsset>("Datas/NPC").text.Split('\n');
        for (int i = 0; i < raw.Length; i++)
        {
            string[] array = raw[i].Split(',');
            NPCData data = new NPCData();
            data.NPCID = int.Parse(array[0]);
            data.NPCName = array[1];
            // Both probabilities are stored exactly as read, and nothing here checks that they
            // fall between 0 and 1.
            data.Probability = float.Parse(array[2], CultureInfo.InvariantCulture);
            data.BuyProbability = float.Parse(array[3], CultureInfo.InvariantCulture);
            this.NPCDatas.Add(data);
        }
    }

    void LoadFacilityData()
    {
        string[] raw = Resources.Load<TextAsset>("Datas/Facility").text.Split('\n');
        for (int i = 0; i < raw.Length; i++)
        {
            string[] array = raw[i].Split(',');
            FacilityData data = new FacilityData();
            data.FacilityID = int.Parse(array[0]);
            data.Type = int.Parse(array[1]);
            // Multi-value columns are split on '|' and parsed one entry at a time, so "100|200" in
            // the unlock-price column adds 100 and then 200. Nothing checks that the per-facility
            // lists come out the same length. AddRange and Add here rely on FacilityData creating
            // these lists itself.
            string[] nameArray = array[2].Split('|');
            data.FacilityName.AddRange(nameArray);
            string[] unlockPrices = array[3].Split('|');
            for (int j = 0; j < unlockPrices.Length; j++)
            {
                data.UnlockPrice.Add(int.Parse(unlockPrices[j]));
            }
            string[] addPopularities = array[4].Split('|');
            for (int j = 0; j < addPopularities.Length; j++)
            {
                data.AddPopularity.Add(int.Parse(addPopularities[j]));
            }
            string[] popularityRequires = array[5].Split('|');
            for (int j = 0; j < popularityRequires.Length; j++)
            {
                data.PopularityRequires.Add(int.Parse(popularityRequires[j]));
            }
            string[] addProfits = array[6].Split('|');
            for (int j = 0; j < addProfits.Length; j++)
            {
                data.AdditionalProfit.Add(int.Parse(addProfits[j]));
            }
            string[] profitIncomes = array[7].Split('|');
            for (int j = 0; j < profitIncomes.Length; j++)
            {
                // ProfitIncome is the only fractional column in a facility row, so it is parsed as
                // float with the invariant culture, where "0.5" reads the same on every device.
                data.ProfitIncome.Add(float.Parse(profitIncomes[j], CultureInfo.InvariantCulture));
            }
            string[] profitMaxes = array[8].Split('|');
            for (int j = 0; j < profitMaxes.Length; j++)
            {
                data.ProfitMax.Add(int.Parse(profitMaxes[j]));
            }
            string[] unlockShelves = array[9].Split('|');
            for (int j = 0; j < unlockShelves.Length; j++)
            {
                data.UnlockShelf.Add(int.Parse(unlockShelves[j]));
            }
            // Descriptions are the last column, so a '\r' from Windows line endings ends up on the
            // final description string.
            string[] descriptions = array[10].Split('|');
            data.Description.AddRange(descriptions);
            this.FacilityList.Add(data);
        }
    }

    private void LoadTaskData()
    {
        var raw = Resources.Load<TextAsset>("Datas/TaskData").text.Split('\n');
        for (int i = 0; i < raw.Length; i++)
        {
            var array = raw[i].Split(',');
            var data = new DailyTaskData();
            data.TaskID = int.Parse(array[0]);
            data.TaskName = array[1];
            data.TaskDescription = array[2];
            // RewardType and TaskType are cast from plain integers without range checks, like
            // ItemType above.
            data.RewardType = (RewardType)(int.Parse(array[3]));
            // RewardCount is a float, so a value such as 1.5 parses.
            data.RewardCount = float.Parse(array[4], CultureInfo.InvariantCulture);
            data.Type = (TaskType)(int.Parse(array[5]));
            data.SpecificID = int.Parse(array[6]);
            data.TaskCount = int.Parse(array[7]);
            this.DailyTaskDatas.Add(data);
        }
    }

    private void LoadAchievementData()
    {
        var raw = Resources.Load<TextAsset>("Datas/AchievementData").text.Split('\n');
        for (int i = 0; i < raw.Length; i++)
        {
            var achievement = new Achievement();
            var array = raw[i].Split(',');
            achievement.ID = int.Parse(array[0]);
            achievement.Level = int.Parse(array[1]);
            // Level decides the format of columns 2, 4, 5 and 6: above 1 each is a '|'-separated
            // per-level list, and at 1 or below each holds a single value. For Level 3, "10|20|30"
            // in column 4 yields Conditions 10, 20 and 30.
            if (achievement.Level > 1)
            {
                string[] nameArray = array[2].Split('|');
                achievement.Name.AddRange(nameArray);
            }
            else
            {
                // At Level 1 a '|' inside the name stays part of the single name string.
                achievement.Name.Add(array[2]);
            }
            achievement.Type = (AchievementType)int.Parse(array[3]);
            // Conditions.
            if (achievement.Level > 1)
            {
                string[] conditionsArray = array[4].Split('|');
                for (int j = 0; j < conditionsArray.Length; j++)
                {
                    achievement.Conditions.Add(int.Parse(conditionsArray[j]));
                }
            }
            else
            {
                // At Level 1 a '|' in this column makes int.Parse throw FormatException.
                achievement.Conditions.Add(int.Parse(array[4]));
            }
            // Rewards.
            if (achievement.Level > 1)
            {
                string[] rewardsArray = array[5].Split('|');
                for (int j = 0; j < rewardsArray.Length; j++)
                {
                    achievement.Rewards.Add(int.Parse(rewardsArray[j]));
                }
            }
            else
            {
                achievement.Rewards.Add(int.Parse(array[5]));
            }
            // Des
            if (achievement.Level > 1)
            {
                string[] desArray = array[6].Split('|');
                achievement.DesList.AddRange(desArray);
            }
            else
            {
                achievement.DesList.Add(array[6]);
            }

            this.Achievements.Add(achievement);
        }
    }

    /// <summary>
    /// Being public and appending rather than replacing, a second call after Init adds another copy
    /// of every buff row, and GetData still returns the first match.
    /// </summary>
    public void LoadBuffData()
    {
        var raw = Resources.Load<TextAsset>("Datas/Buff").text.Split('\n');
        for (int i = 0; i < raw.Length; i++)
        {
            var array = raw[i].Split(',');
            var data = new BuffData();
            data.ID = int.Parse(array[0]);
            data.Name = array[1];
            data.Time = int.Parse(array[2]);
            data.Popularity = int.Parse(array[3]);
            data.Income = float.Parse(array[4], CultureInfo.InvariantCulture);
            data.Des = array[5];
            this.BuffDatas.Add(data);
        }
    }

    /// <summary>
    /// Works on a copy, so removing picks never touches DailyTaskDatas, and each draw removes its
    /// pick, giving five different rows. At least five tasks must be loaded: with four, the fifth
    /// draw gets Random.Range(0, 0), which returns 0, and allTasks[0] on the empty list throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public DailyTaskData[] GetDailyTasks()
    {
        List<DailyTaskData> allTasks = new List<DailyTaskData>();
        allTasks.AddRange(this.DailyTaskDatas);
        DailyTaskData[] tasks = new DailyTaskData[5];
        for (int i = 0; i < 5; i++)
        {
            // The integer overload excludes the upper bound, so idx is a valid index whenever the
            // list is non-empty.
            int idx = Random.Range(0, allTasks.Count);
            tasks[i] = allTasks[idx];
            allTasks.RemoveAt(idx);
        }
        return tasks;
    }

    public DailyTaskData GetTaskData(int id)
    {
        foreach (var taskData in this.DailyTaskDatas)
        {
            if (taskData.TaskID == id)
            {
                return taskData;
            }
        }
        return null;
    }

    /// <summary>
    /// Looks up buff rows by ID and returns null for an unknown ID, which BuffManager.AddBuff then
    /// ignores.
    /// </summary>
    public BuffData GetData(int id)
    {
        foreach (var buffData in this.BuffDatas)
        {
            if(buffData.ID == id)
            {
                return buffData;
            }
        }
        return null;
    }
    public NPCData GetNPCData(int id)
    {
        foreach (var npcData in this.NPCDatas)
        {
            if (npcData.NPCID == id)
            {
                return npcData;
            }
        }
        return null;
    }

}
