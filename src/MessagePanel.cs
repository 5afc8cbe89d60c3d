using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks whether to watch a reward ad. Yes plays it and runs the callback, or without one pays the
/// add-money reward; No only closes.
/// </summary>
public class MessagePanel : MonoEnhanced
{
    [SerializeField]
    private EButton YesButton;

    [SerializeField]
    private EButton NoButton;

    [SerializeField]
    private Text ContentText;

    private Action mCallback;

    public override void Init()
    {
        base.Init();
        YesButton.SetClickEvent(OnClickYes);
        NoButton.SetClickEvent(Disable);
        Disable();
    }

    public void SetADMessage(string text)
    {
        SetADMessage(text, null);
    }

    public void SetADMessage(string text, Action callback)
    {
        ContentText.text = text;
        mCallback = callback;
        Enable();
    }

    private void OnClickYes()
    {
        Disable();
        if (mCallback != null)
        {
            ADManager.Instance.CallRewardAD(mCallback);
        }
        else
        {
            ADManager.Instance.CallRewardAD(ADMoneyCallback);
        }
    }

    private void ADMoneyCallback()
    {
        UIManager.Instance.AddTipMessage("感谢您的支持!获得10万金钱!");
        GameCore.Instance.AddMoney(100000);
    }
}
