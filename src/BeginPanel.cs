/*
 * Title screen. Each time it is enabled, the logo and start button are reset to their starting
 * positions and tweened to their targets over 0.75 s. The start button begins loading the scene
 * and then loads the game through GameCore.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BeginPanel : MonoEnhanced
{
    [SerializeField]
    private EButton BeginButton;

    [SerializeField]
    private RectTransform LogoTrans;
    [SerializeField]
    private RectTransform ButtonTrans;

    /// <summary>
    /// Index 0 is the logo and index 1 is the button, in both this array and OriginPos.
    /// </summary>
    private Vector2[] TargetPos = new Vector2[]
    {
        new Vector2(0, -550),
        new Vector2(0, 550),
    };

    private Vector2[] OriginPos = new Vector2[]
    {
        new Vector2(0, 310),
        new Vector2(0, -250),
    };

    [SerializeField]
    private UserContract UserContractPanel;

    public override void Init()
    {
        base.Init();
        UserContractPanel.Init();
        BeginButton.SetClickEvent(OnClickBegin);
    }


    private void OnEnable()
    {
        LogoTrans.anchoredPosition = OriginPos[0];
        ButtonTrans.anchoredPosition = OriginPos[1];
        LogoTrans.DOAnchorPos(TargetPos[0], 0.75f);
        ButtonTrans.DOAnchorPos(TargetPos[1], 0.75f);
    }

    private void OnClickBegin()
    {
        // The loading panel starts before GameCore.LoadGame is called.
        UIManager.Instance.LoadGamingScene();
        GameCore.Instance.LoadGame();
    }
}
