/*
 * Spawns one FloatObject per income-collecting ID in Awake, keyed by ID, and places each over a
 * world-space anchor converted to screen coordinates. It also spawns short-lived icons, coin
 * sprites and text. Income arrives by ID through AddIncome, GetIncomeData returns the list holding
 * the same ShelfMoney objects each marker updates, and LoadMoneyData replays saved amounts from
 * GameCore. Coins fly to MoneyBlock with a DOTween move and destroy themselves when it ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FloatObjectParent : MonoBehaviour
{
    [SerializeField]
    private RectTransform MoneyBlock;

    [SerializeField]
    private Transform[] FloatParents;

    [SerializeField]
    private GameObject FloatObjPrefab;

    [SerializeField]
    private GameObject FloatIconPrefab;

    [SerializeField]
    private GameObject FloatMoneyPrefab;

    [SerializeField]
    private GameObject FloatTextPrefab;

    private Dictionary<int, FloatObject> FloatObjects;

    private List<ShelfMoney> ShelfMoney;

    private void Awake()
    {
        this.FloatObjects = new Dictionary<int, FloatObject>();
        this.ShelfMoney = new List<ShelfMoney>();
        // IDs 2001 to 2005 map to FloatParents[0] to [4] through i - 2001, and 2009 uses
        // FloatParents[5], so the array needs at least six entries.
        for (int i = 2001; i <= 2005; i++)
        {
            FloatObject obj = Utils.CreateGameObject<FloatObject>(this.FloatObjPrefab, transform);
            // The position is computed once in Awake, so markers don't follow if the camera or
            // anchors move later.
            obj.GetComponent<RectTransform>().position = RectTransformUtility.WorldToScreenPoint(Camera.main, this.FloatParents[i - 2001].position);
            this.FloatObjects.Add(i, obj);
            // SetID has to run before Data is added below, because SetID is what creates the
            // ShelfMoney object.
            obj.SetID(i, this);
            obj.gameObject.Hide();
            this.ShelfMoney.Add(obj.Data);
        }

        FloatObject item = Utils.CreateGameObject<FloatObject>(this.FloatObjPrefab, transform);
        item.GetComponent<RectTransform>().position = RectTransformUtility.WorldToScreenPoint(Camera.main, this.FloatParents[5].position);
        this.FloatObjects.Add(2009, item);
        item.SetID(2009, this);
        item.gameObject.Hide();
        this.ShelfMoney.Add(item.Data);
    }

    public void AddIncome(int id, int income)
    {
        // An ID other than 2001 to 2005 or 2009 throws KeyNotFoundException from the dictionary
        // indexer.
        this.FloatObjects[id].AddIncome(income);
    }

    public List<ShelfMoney> GetIncomeData()
    {
        return this.ShelfMoney;
    }

    public void LoadMoneyData()
    {
        // Only non-zero saved amounts are replayed, so markers with nothing owed stay hidden.
        // Because AddIncome adds to the total, calling this twice doubles every amount.
        foreach (var data in GameCore.Instance.ShelfMoneyList)
        {
            if(data.Money != 0)
            {
                this.AddIncome(data.ID, data.Money);
            }
        }
    }

    public void CreateFloatIcon(int itemID, Vector2 pos)
    {
        var float_icon = Utils.CreateGameObject<FloatIcon>(this.FloatIconPrefab, transform);
        float_icon.GetComponent<RectTransform>().position = pos;
        float_icon.SetID(itemID);
    }

    public void CreateFloatMoney(Vector2 pos, bool isPos = false)
    {
        GameObject float_money = Utils.CreateGameObject(this.FloatMoneyPrefab, transform);
        var float_rect = float_money.GetComponent<RectTransform>();
        // isPos chooses the coordinate space: true sets position directly, and false sets
        // anchoredPosition, which is the value FloatObject passes from its own RectTransform.
        if (isPos)
        {
            float_rect.position = pos;
        }
        else
        {
            float_rect.anchoredPosition = pos;
        }
        // The tween moves toward MoneyBlock's position as read at this moment, over 0.75 seconds.
        // The coin is destroyed only in OnComplete, so a tween killed early leaves the coin in
        // place.
        float_rect.DOMove(this.MoneyBlock.position, 0.75f).OnComplete(() =>
        {
            Destroy(float_rect.gameObject);
        });
    }

    public void CreateFloatMoney(Vector2 pos, Transform t)
    {
        // Same flight as above, but the coin is parented under t and always placed by position.
        GameObject float_money = Utils.CreateGameObject(FloatMoneyPrefab, t);
        var float_rect = float_money.GetComponent<RectTransform>();
        float_rect.position = pos;
        float_rect.DOMove(this.MoneyBlock.position, 0.75f).OnComplete(() =>
        {
            Destroy(float_rect.gameObject);
        });
    }

    public void CreateFloatText(Vector2 pos, string content, bool isPos = false)
    {
        // The factory receives pos and it is then set again in the chosen space, so isPos decides
        // the final placement.
        var text = Utils.CreateGameObject<FloatText>(this.FloatTextPrefab, transform, pos);
        if (isPos)
        {
            text.GetComponent<RectTransform>().position = pos;
        }
        else
        {
            text.GetComponent<RectTransform>().anchoredPosition = pos;
        }
        text.SetContent(content);
    }
}
