using UnityEngine;

/// <summary>
/// Base of the panels and managers: an Init hook and (de)activation of the whole object.
/// </summary>
public class MonoEnhanced : MonoBehaviour
{
    public virtual void Init()
    {
    }

    public void Enable()
    {
        gameObject.SetActive(true);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }
}
