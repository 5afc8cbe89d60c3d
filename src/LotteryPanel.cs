using UnityEngine;

/// <summary>
/// Lottery screen; the scripts give it nothing beyond opening and closing.
/// </summary>
public class LotteryPanel : MonoEnhanced
{
    [SerializeField]
    private EButton CloseButton;

    [SerializeField]
    private EButton SelfButton;

    public override void Init()
    {
        base.Init();
        CloseButton.SetClickEvent(Disable);
        SelfButton.SetClickEvent(Disable);
        Disable();
    }
}
