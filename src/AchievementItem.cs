/*
 * Shows one achievement row that has tiered goals. SetData fills in tier 1 and registers the row
 * in GameCore's updater list. SetSaveData restores a saved level and progress, and UpdateData adds
 * progress when the achievement type matches. Tapping the finish button pays the current tier's
 * reward and slides the block out; when the slide ends, OnFinish moves to the next tier or marks
 * the row done, slides it back and sends mSaveData to GameCore. mLevel and mSaveData.Level are
 * 1-based and change together.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AchievementItem : MonoBehaviour, IAchievementUpdater
{
    [SerializeField]
    private Text TaskName;

    [SerializeField]
    private Text Description;

    [SerializeField]
    private Text Reward;

    [SerializeField]
    private EButton FininshButton;

    [SerializeField]
    private ProgressBar ProgressBar;

    [SerializeField]
    private RectTransform BlockRect;

    public Achievement Data { get; private set; }

    /// <summary>
    /// A private copy created in SetData. SetSaveData copies fields into it instead of keeping the
    /// caller's object, and this copy is what gets passed to GameCore.UpdateAchievement.
    /// </summary>
    private AchievementSaveData mSaveData;
    private TaskPanel mPanel;
    private int       mCurrentProgress;
    /// <summary>
    /// 1-based tier index, so every Data list is read at mLevel - 1. A value of Data.Level + 1
    /// means every tier has been claimed.
    /// </summary>
    private int       mLevel;
    private bool      mClaiming;

    private void Awake()
    {
        FininshButton.SetClickEvent(OnClickFinish);
    }

    /// <summary>
    /// Call this before SetSaveData or UpdateData, because both read Data and mSaveData.
    /// </summary>
    public void SetData(Achievement data, TaskPanel panel)
    {
        mPanel = panel;
        Data = data;
        mSaveData = new AchievementSaveData();
        mSaveData.Level = 1;
        mSaveData.Progress = 0;
        mSaveData.ID = data.ID;

        TaskName.text = Data.Name[0];
        Description.text = Data.DesList[0];
        Reward.text = "奖励:" + Data.Rewards[0] + "金币";
        ProgressBar.value = 0;

        FininshButton.interactable = false;
        FininshButton.SetText("未完成");
        this.mLevel = 1;

        // The Contains check stops a second SetData call from registering the same row twice.
        if (!GameCore.Instance.AchievementUpdaters.Contains(this))
        {
            GameCore.Instance.AchievementUpdaters.Add(this);
        }
    }

    public void SetSaveData(AchievementSaveData saveData)
    {
        this.mSaveData.ID = saveData.ID;
        this.mSaveData.Level = saveData.Level;
        this.mLevel = mSaveData.Level;

        this.mSaveData.Progress = saveData.Progress;

        // For example, with Data.Level 3 a saved level of 3 shows tier 3 (index 2), while a saved
        // level of 4 falls through to the completed display below.
        if (mLevel < Data.Level + 1)
        {
            TaskName.text = Data.Name[mLevel - 1];
            Description.text = Data.DesList[mLevel - 1];
            Reward.text = "奖励:" + Data.Rewards[mLevel - 1] + "金币";

            // Progress is cast to float before dividing, so 30 of 50 gives 0.6 instead of integer
            // 0.
            ProgressBar.value = (float)mSaveData.Progress / Data.Conditions[mLevel - 1];

            if (mSaveData.Progress >= Data.Conditions[mLevel - 1])
            {
                FininshButton.SetText("完成");
                FininshButton.interactable = true;
            }
            else
            {
                FininshButton.SetText("未完成");
                FininshButton.interactable = false;
            }


            return;
        }

        // Completed display. The button's interactable flag is not changed here, so it stays off
        // as SetData left it.
        TaskName.text = Data.Name[Data.Level - 1];
        Description.text = Data.DesList[Data.Level - 1];
        Reward.text = "奖励:已完成";
        ProgressBar.value = 1f;

        FininshButton.SetText("已达成");
    }

    public void UpdateData(AchievementType type, int count)
    {
        if (Data.Type != type)
        {
            return;
        }

        // Once every tier is claimed, progress stops growing.
        if (mLevel > Data.Level)
        {
            return;
        }

        mSaveData.Progress += count;

        // While a claimed tier slides out, its button stays off until OnFinish moves to the next.
        if (mSaveData.Progress >= Data.Conditions[mLevel - 1] && !mClaiming)
        {
            FininshButton.interactable = true;
            FininshButton.SetText("完成");
        }

        // Progress can exceed the target, and the ratio is not capped here.
        ProgressBar.value = (float)mSaveData.Progress / Data.Conditions[mLevel - 1];


        GameCore.Instance.UpdateAchievement(mSaveData);
    }

    public void LoadSaveInfo(AchievementSaveData data)
    {

    }

    private void OnClickFinish()
    {
        // Payment happens only when the current tier's target is reached.
        if (mSaveData.Progress >= Data.Conditions[mLevel - 1])
        {
            FininshButton.interactable = false;
            mClaiming = true;
            // The reward is paid at once, while OnFinish runs only when the 0.5 s slide completes.
            this.BlockRect.DOAnchorPos(new Vector2(-844, 0), 0.5f).OnComplete(OnFinish);
            GameCore.Instance.AddMoney(Data.Rewards[this.mLevel - 1]);

            mPanel.CreateMoney(FininshButton.transform.position);

            AudioManager.Instance.PlaySound(8, Camera.main.transform.position);
        }
    }

    private void OnFinish()
    {
        mClaiming = false;
        // Final tier: mLevel equals the number of conditions. Progress is clamped to the last
        // target and the level moves one past the end (for example 3 to 4), so UpdateData returns
        // early from then on.
        if (mLevel == Data.Conditions.Count && mSaveData.Progress >= Data.Conditions[mLevel - 1])
        {
            FininshButton.interactable = false;
            mSaveData.Progress = Data.Conditions[mLevel - 1];


            mLevel++;
            mSaveData.Level++;

            FininshButton.SetText("已达成");
        }
        else
        {
            // Moves to the next tier and keeps surplus progress. For example, 60 after a target of
            // 50, with a next target of 100, shows 0.6. The button stays off even if that surplus
            // already meets the new target, until the next UpdateData call.
            mLevel++;

            mSaveData.Level++;

            FininshButton.interactable = false;


            TaskName.text = Data.Name[mLevel - 1];
            Description.text = Data.DesList[mLevel - 1];
            Reward.text = "奖励:" + Data.Rewards[mLevel - 1] + "金币";

            FininshButton.SetText("未完成");

            ProgressBar.value = (float)mSaveData.Progress / Data.Conditions[mSaveData.Level - 1];
        }

        // Both branches slide the block back and then persist the save data.
        BlockRect.DOAnchorPos(Vector2.zero, 0.5f);
        GameCore.Instance.UpdateAchievement(mSaveData);
    }
}
