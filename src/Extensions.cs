/*
 * Extension methods that show or hide a GameObject, directly or through any Component on it, place
 * it in world space, and swap an InputField's end-edit handler.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Extensions
{
    #region GameObject
    public static void Show(this GameObject go)
    {
        go.SetActive(true);
    }

    public static void Hide(this GameObject go)
    {
        go.SetActive(false);
    }

    public static void SetPosition(this GameObject go, Vector2 pos)
    {
        // The Vector2 becomes a Vector3 with z set to 0.
        go.transform.position = pos;
    }
    #endregion

    #region Component
    public static void Show(this Component component)
    {
        component.gameObject.SetActive(true);
    }

    public static void Hide(this Component component)
    {
        component.gameObject.SetActive(false);
    }

    /// <summary>
    /// Replaces the listeners, so wiring twice does not call twice.
    /// </summary>
    public static void SetEndEditEvent(this InputField input, UnityAction<string> action)
    {
        // Listeners set in the Inspector stay; only those added by script are removed.
        input.onEndEdit.RemoveAllListeners();
        input.onEndEdit.AddListener(action);
    }
    #endregion
}
