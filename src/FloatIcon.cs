using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Icon of a sold item that floats up 100 px over 0.75 s and then destroys itself.
/// </summary>
public class FloatIcon : MonoBehaviour
{
    [SerializeField]
    private Image Icon;

    public void SetID(int itemID)
    {
        Icon.sprite = Resources.Load<Sprite>("Images/Item/" + itemID);
        RectTransform rect = GetComponent<RectTransform>();
        rect.DOAnchorPos(rect.anchoredPosition + new Vector2(0, 100), 0.75f).OnComplete(() => Destroy(gameObject));
    }
}
