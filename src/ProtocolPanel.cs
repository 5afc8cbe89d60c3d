using UnityEngine;

/// <summary>
/// Protocol (terms) screen; only UIManager holds it, and nothing opens it or calls its Init.
/// </summary>
public class ProtocolPanel : MonoEnhanced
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
