using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Button with one-call wiring and a settable label (the Text among its children).
/// </summary>
public class EButton : Button
{
    public void SetClickEvent(UnityAction action, bool clear = true)
    {
        if (clear)
        {
            onClick.RemoveAllListeners();
        }
        onClick.AddListener(action);
    }

    public void AddClickEvnet(UnityAction action)
    {
        onClick.AddListener(action);
    }

    public void SetText(string content)
    {
        GetComponentInChildren<Text>(true).text = content;
    }
}
