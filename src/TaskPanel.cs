/*
 * Slides a panel of achievement rows in from above whenever it is enabled, and slides it back out
 * before disabling it. Init must run first: it wires both buttons to closing, parks the panel
 * off-screen and disables it. LoadData builds one row per achievement and attaches any saved
 * progress with the same ID.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Sliding list of achievements, one AchievementItem each, built once at game load.
/// </summary>
public class TaskPanel : MonoEnhanced
{
    [SerializeField]
    private EButton CloseButton;

    [SerializeField]
    private EButton SelfButton;

    [SerializeField]
    private Transform ItemParent;

    [SerializeField]
    private GameObject ItemPrefab;

    [SerializeField]
    private FloatObjectParent FloatParent;

    [SerializeField]
    private RectTransform AnimRect;

    private Vector2 EndPos = Vector2.zero;
    private bool IsLoaded;

    public override void Init()
    {
        base.Init();
        CloseButton.SetClickEvent(OnClickClose);
        SelfButton.SetClickEvent(OnClickClose);
        // Starts just above the visible area, as the help panel does.
        EndPos.y = Screen.height / 2f + AnimRect.sizeDelta.y / 2f;
        AnimRect.anchoredPosition = EndPos;
        Disable();
    }

    private void OnEnable()
    {
        AnimRect.DOAnchorPos(Vector2.zero, 0.5f);
    }

    private void OnClickClose()
    {
        // Disable runs only when the tween completes, so the panel stays visible while it slides
        // back to EndPos.
        AnimRect.DOAnchorPos(EndPos, 0.5f).OnComplete(Disable);
    }

    public void LoadData()
    {
        // Later calls return here, so rows are never added twice.
        if (IsLoaded)
        {
            return;
        }
        IsLoaded = true;

        foreach (var data in DataManager.Instance.Achievements)
        {
            AchievementItem item = Utils.CreateGameObject<AchievementItem>(ItemPrefab, ItemParent);
            item.SetData(data, this);
            // Every save with a matching ID is applied in turn, so the last match wins; an
            // achievement with no match keeps only its table data.
            foreach (var save in GameCore.Instance.AchievementSaveDatas)
            {
                if (save.ID == data.ID)
                {
                    item.SetSaveData(save);
                }
            }
        }
    }

    public void CreateMoney(Vector2 pos)
    {
        FloatParent.CreateFloatMoney(pos, true);
    }
}
