using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text (such as "+200") that floats up 100 px over 0.75 s and then destroys itself.
/// </summary>
public class FloatText : MonoBehaviour
{
    [SerializeField]
    private Text ContentText;

    public void SetContent(string content)
    {
        ContentText.text = content;
        RectTransform rect = GetComponent<RectTransform>();
        rect.DOAnchorPos(rect.anchoredPosition + new Vector2(0, 100), 0.75f).OnComplete(() => Destroy(gameObject));
    }
}
