/*
 * Shows a paged help overlay. Init fills HelpContents with fixed page texts, parks AnimRect above
 * the screen at EndPos and disables the panel. Each OnEnable drops the panel to the centre and
 * returns to page 0. Previous and Next move Index and show the text and sprite at that index, with
 * HelpContents and HelpSprites read in parallel. Closing slides the panel back up before it is
 * disabled.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HelpPanel : MonoEnhanced
{
    #region __Serilized_Field__
    [SerializeField]
    private EButton CloseButton;
    [SerializeField]
    private EButton SelfButton;
    [SerializeField]
    private EButton PrevioursButton;
    [SerializeField]
    private EButton NextButton;
    [SerializeField]
    private Text ContentText;
    [SerializeField]
    private Image HelpImg;
    [SerializeField]
    private RectTransform AnimRect;
    [SerializeField]
    private Sprite[] HelpSprites;
    #endregion

    #region __Unity_Method__

    private int Index = 0;

    private List<string> HelpContents;
    private Vector2 EndPos = Vector2.zero;
    public override void Init()
    {
        base.Init();
        HelpContents = new List<string>();
        HelpContents.Add("点击货物按钮可以进行商品的入货或者解锁操作");
        HelpContents.Add("点击对应商品，进行商品进货数量的调整。(可直接点击数量框输入数量)");
        HelpContents.Add("点击对应货柜或冰柜进行货品的上架或者下架操作。");
        HelpContents.Add("拖拽对应货品到空缺的货位进行上架。");
        HelpContents.Add("解锁街机后，会每隔一段时间自动累计收入，但累计到一定数目后不再增加，请记得及时收取。(支持离线收入)");
        HelpContents.Add("烤肠机需要入货原材料才能进行烤制和贩卖。(进货需要解锁烤肠机)");
        HelpContents.Add("可以通过滑动或者点击收集货柜上出售商品后累计到的金钱。");
        HelpContents.Add("通过抽奖功能可以解锁特殊的商品或一定数量的特殊商品。");
        HelpContents.Add("比较低概率出现富有NPC时，快速点击交互获得额外金钱。");
        SelfButton.SetClickEvent(OnClickClose);
        CloseButton.SetClickEvent(OnClickClose);
        PrevioursButton.SetClickEvent(OnClickPrevious);
        NextButton.SetClickEvent(OnClickNext);
        // EndPos.y is half the screen height plus half the panel height. For example, a screen
        // height of 1920 and a panel height of 400 give 960 + 200 = 1160.
        EndPos.y = Screen.height / 2f+AnimRect.sizeDelta.y/2;
        AnimRect.anchoredPosition = EndPos;
        Disable();
    }

    private void OnEnable()
    {
        // Skips an OnEnable that arrives before Init has built the page list.
        if (HelpContents == null)
        {
            return;
        }
        AnimRect.DOAnchorPos(Vector2.zero, 0.5f);
        Index = 0;
        PrevioursButton.Hide();
        NextButton.Show();
        ContentText.text = HelpContents[0];
        HelpImg.sprite = HelpSprites[0];
    }
    #endregion

    #region __Private_Method__

    private void OnClickClose()
    {
        AnimRect.DOAnchorPos(EndPos, 0.5f).OnComplete(Disable);
    }

    /// <summary>
    /// Index is clamped at 0, and Previous is hidden on the first page. Next is shown again after
    /// any step back.
    /// </summary>
    private void OnClickPrevious()
    {
        Index--;
        if (Index<=0)
        {
            Index = 0;
            PrevioursButton.Hide();
        }
        ContentText.text = HelpContents[Index];
        HelpImg.sprite = HelpSprites[Index];
        NextButton.Show();
    }

    private void OnClickNext()
    {
        Index++;
        PrevioursButton.gameObject.Show();
        // Next is hidden once the last page is reached. With the nine pages added in Init, that
        // happens at Index 8.
        if (Index==HelpContents.Count-1)
        {
            NextButton.gameObject.Hide();
        }
        ContentText.text = HelpContents[Index];
        HelpImg.sprite = HelpSprites[Index];
    }
    #endregion
}
