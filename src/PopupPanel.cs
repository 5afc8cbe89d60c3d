using UnityEngine;

/// <summary>
/// A panel that its close button and its background close; Init wires both and hides it.
/// </summary>
public class PopupPanel : MonoEnhanced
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
