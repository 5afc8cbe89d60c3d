using System.Collections.Generic;

#region Tables (filled by DataManager)
public class ItemData
{
    public int ItemID;
    public string ItemName;
    public ItemType Type;
    public int HideItem;
    public int ItemSellPrice;
    public int ItemPrice;
    /// <summary>
    /// 0 unlocked from the start, -1 only from the lottery.
    /// </summary>
    public int UnlockPrice;
    public int UnlockPopularity;
    public int AddPopularity;
    public string ItemDes;
}

public class LotteryData
{
    public int ID;
    public string Name;
    public float Probability;
}

public class NPCData
{
    public int NPCID;
    public string NPCName;
    public float Probability;
    public float BuyProbability;
}

/// <summary>
/// One value per level in each list; index 0 is the unlock (level 1).
/// </summary>
public class FacilityData
{
    public int FacilityID;
    /// <summary>
    /// 0 has a look per level (skins), 1 is upgraded only.
    /// </summary>
    public int Type;
    public List<string> FacilityName = new List<string>();
    public List<int> UnlockPrice = new List<int>();
    public List<int> AddPopularity = new List<int>();
    public List<int> PopularityRequires = new List<int>();
    public List<int> AdditionalProfit = new List<int>();
    public List<float> ProfitIncome = new List<float>();
    public List<int> ProfitMax = new List<int>();
    public List<int> UnlockShelf = new List<int>();
    public List<string> Description = new List<string>();
}

public class FacilityUpgradeInfo
{
    public int FacilityID;
}

public class DailyTaskData
{
    public int TaskID;
    public string TaskName;
    public string TaskDescription;
    public RewardType RewardType;
    public float RewardCount;
    public TaskType Type;
    public int SpecificID;
    public int TaskCount;
}

/// <summary>
/// Level is the number of tiers; the lists hold one value per tier.
/// </summary>
public class Achievement
{
    public int ID;
    public int Level;
    public List<string> Name = new List<string>();
    public AchievementType Type;
    public List<int> Conditions = new List<int>();
    public List<int> Rewards = new List<int>();
    public List<string> DesList = new List<string>();
}
#endregion

#region Saved state
/// <summary>
/// Uncollected income of one shelf bubble.
/// </summary>
[System.Serializable]
public class ShelfMoney
{
    public int ID;
    public int Money;
}

/// <summary>
/// One shelf slot; ItemID 0 is empty.
/// </summary>
[System.Serializable]
public class ShelfGridData
{
    public int ItemID;
    public int Count;
}

[System.Serializable]
public class StockItemData
{
    public int ItemID;
    public ItemType Type;
    public int Count;
}

/// <summary>
/// Look in use of a type 0 facility.
/// </summary>
[System.Serializable]
public class FacilitySkinData
{
    public int ID;
    public int Index;
}
#endregion
