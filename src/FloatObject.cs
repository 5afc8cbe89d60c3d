/*
 * Declares small data holders for saved and loaded values, plus FloatObject, a UI marker that
 * accumulates income for one ID and pays it out when the pointer enters it. The owning
 * FloatObjectParent must call SetID before AddIncome, since SetID creates Data and stores the
 * parent. The pointer handler credits GameCore, spawns effects through the parent, zeroes the
 * running total and hides the marker.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

[System.Serializable]
public class FacilityLevelInfo
{
    public int ID;
    public int Level;
}

[System.Serializable]
public class AchievementSaveData
{
    public int ID;
    public int Level;
    public int Progress;
}

public class BuffData
{
    public int ID;
    public string Name;
    public int Time;
    public int Popularity;
    public float Income;
    public string Des;
}

[System.Serializable]
public class ArcadeData
{
    public int TotalIncome;
}

public class FloatObject : MonoBehaviour, IPointerEnterHandler
{
    [SerializeField]
    private Text MoneyLabel;

    private int TotalIncome;

    private FloatObjectParent mParent;
    private RectTransform mRect;

    public ShelfMoney Data { get; private set; }

    public int ID { get; private set; }

    public void SetID(int id, FloatObjectParent parent)
    {
        ID = id;
        mParent = parent;
        mRect = GetComponent<RectTransform>();
        // Data is the ShelfMoney instance the parent adds to its shared list, so updates here show
        // up in what GetIncomeData returns.
        Data = new ShelfMoney() { ID = id };
    }

    public void AddIncome(int count)
    {
        TotalIncome += count;
        // Data mirrors the running total, so saved income reflects what is still unpaid.
        Data.Money = TotalIncome;
        gameObject.Show();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        GameCore.Instance.AddMoney(TotalIncome);
        GameCore.Instance.UpgradeTask(TaskType.SellAmount, TotalIncome);

        mParent.CreateFloatMoney(mRect.anchoredPosition);
        mParent.CreateFloatText(mRect.anchoredPosition, "+" + Utils.NumberAbbreviation(TotalIncome));

        // Index 8 is the ninth clip loaded from Sound/EffectSound; if fewer clips were loaded,
        // nothing plays.
        AudioManager.Instance.PlaySound(8, Camera.main.transform.position);

        // Total and Data are zeroed together so the stored amount stays equal to what remains
        // unpaid.
        TotalIncome = 0;
        Data.Money = 0;

        gameObject.Hide();
    }
}
