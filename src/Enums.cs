/// <summary>
/// Item kinds; the number is the type column of Items.txt.
/// </summary>
public enum ItemType : short
{
    Snack,
    IceCreame,
    Toy,
    Sausage,
}

/// <summary>
/// Daily task kinds; the number is the task type column of TaskData.txt.
/// </summary>
public enum TaskType
{
    PurchaseCount,
    SellAnyItem,
    SellAmount,
    ReceiveNPC,
    RoastSausage,
    SpecailNPC,
}

/// <summary>
/// Achievement kinds; the number is the type column of AchievementData.txt.
/// </summary>
public enum AchievementType
{
    PurchaseCount,
    CustomerCount,
    SellToy,
    SellSnack,
    SellIcecream,
    UnlockToyF,
    UnlockSnackF,
    UnlockRefrigerator,
    UnlockArcade,
    UnlockSausag,
    UnlockAllFacitiy,
    FullLevelFacility,
}

public enum RewardType
{
    Money,
}

public enum NPCStatus
{
    Idle,
    Move,
    Buying,
    Exit,
}

/// <summary>
/// IDs of the facility objects in the shop; GameBox has no data row.
/// </summary>
public enum FacilityID
{
    ToyShelf0 = 2001,
    ToyShelf1 = 2002,
    SnackShelf0 = 2003,
    SnackShelf1 = 2004,
    Refrigerator = 2005,
    Counter = 2006,
    Wall = 2007,
    Arcade = 2008,
    Sausage = 2009,
    GameBox = 2010,
}

public enum FacilityType
{
    ToyShelf = 2001,
    DoubleToyShop = 2002,
    SnackShelf = 2003,
    DoubleSnackShop = 2004,
    RefrigeratorShelf = 2005,
    Counter = 2006,
    Wall = 2007,
    Arcade = 2008,
    Sausage = 2009,
}

/// <summary>
/// Indexes for UIManager.SwitchUI.
/// </summary>
public static class UIType
{
    public const int GAMEING = 1;
}

/// <summary>
/// Indexes of the clips in Resources/Sound/EffectSound, in file name order.
/// </summary>
public static class SoundID
{
    public const int UI_ERROR = 1;
}

public interface IAchievementUpdater
{
    void UpdateData(AchievementType type, int count);

    void LoadSaveInfo(AchievementSaveData data);
}
