/*
 * Builds the buttons once in Init from DataManager's BuffDatas, which must be filled by then; each
 * tap hands its buff to UIManager.
 */
using UnityEngine;

/// <summary>
/// One button per buff; a tap starts that buff.
/// </summary>
public class PublicityPanel : PopupPanel
{
    [SerializeField]
    private Transform ItemParent;

    [SerializeField]
    private GameObject ItemPrefab;

    public override void Init()
    {
        base.Init();
        foreach (var data in DataManager.Instance.BuffDatas)
        {
            EButton button = Utils.CreateGameObject<EButton>(ItemPrefab, ItemParent);
            button.SetText(data.Name + ":" + data.Des);
            // foreach gives each lambda its own data, so each button keeps its row.
            button.SetClickEvent(() => OnClickBuff(data));
        }
    }

    private void OnClickBuff(BuffData data)
    {
        UIManager.Instance.AddBuff(data);
        UIManager.Instance.AddTipMessage(data.Name + "已生效!");
    }
}
