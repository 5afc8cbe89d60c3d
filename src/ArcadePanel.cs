/*
 * Shows the income collected by the arcade and lets the player claim it, either as is or doubled
 * after a rewarded ad. Init wires the buttons, parks the panel above the screen, disables it and
 * registers it with GameCore. OnEnable slides it in, and closing slides it out and then disables
 * it. Both claim paths add money through GameCore, zero ArcadeSaveData.TotalIncome, reset the
 * label and hide the tip.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ArcadePanel : MonoEnhanced
{
    [SerializeField]
    private EButton CloseButton;

    [SerializeField]
    private EButton SelfButton;

    [SerializeField]
    private EButton ObtainButton;

    [SerializeField]
    private EButton DoubleButton;

    [SerializeField]
    private Text ProfitLabel;

    [SerializeField]
    private GameObject TipObj;

    [SerializeField]
    private FloatObjectParent FloatParent;

    [SerializeField]
    private RectTransform AnimRect;
        

    private Vector2 EndPos = Vector2.zero;

    public override void Init()
    {
        base.Init(); 

        SelfButton.SetClickEvent(OnClickClose);
        CloseButton.SetClickEvent(OnClickClose);
        ObtainButton.SetClickEvent(OnClickObtain);
        DoubleButton.SetClickEvent(OnClickDouble);

        // Parking height is half the screen height plus half the rect's height. For example, a
        // 1920-pixel screen and a 400-high rect give 960 + 200 = 1160.
        EndPos.y = Screen.height / 2f + AnimRect.sizeDelta.y / 2f;
        AnimRect.anchoredPosition = EndPos;
        // Disabling after placing the panel means each later Enable tweens it from EndPos down to
        // zero.
        Disable();

        GameCore.Instance.SetArcadePanel(this);
    }

    private void OnEnable()
    {
        AnimRect.DOAnchorPos(Vector2.zero, 0.5f);
    }

    private void OnClickClose()
    {
        AnimRect.DOAnchorPos(EndPos, 0.5f).OnComplete(Disable);
    }

    public void SetMoneyLabel(int count)
    {
        ProfitLabel.text = "收益:" + Utils.NumberAbbreviation(count);
        TipObj.Show();
    }

    private void OnClickObtain()
    {
        // With nothing stored, the tap does nothing and the tip stays as it is.
        if (GameCore.Instance.ArcadeSaveData.TotalIncome <= 0)
        {
            return;
        }

        GameCore.Instance.AddMoney(GameCore.Instance.ArcadeSaveData.TotalIncome);
        GameCore.Instance.ArcadeSaveData.TotalIncome = 0;
        ProfitLabel.text = "收益:0";

        FloatParent.CreateFloatMoney(ObtainButton.transform.position, transform);
        TipObj.Hide();
    }

    private void OnClickDouble()
    {
        // ADCallback is handed to the ad manager, so the doubled payout happens only when that
        // callback runs.
        ADManager.Instance.CallRewardAD(ADCallback);
    }

    /// <summary>
    /// Pays twice the stored income, then clears it the same way OnClickObtain does.
    /// </summary>
    private void ADCallback()
    {
        GameCore.Instance.AddMoney(GameCore.Instance.ArcadeSaveData.TotalIncome * 2);
        GameCore.Instance.ArcadeSaveData.TotalIncome = 0;
        ProfitLabel.text = "收益:0";

        FloatParent.CreateFloatMoney(DoubleButton.transform.position, transform);
        TipObj.Hide();
    }
}
