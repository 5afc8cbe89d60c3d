using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One running buff: adds its popularity to TmpPopularity while it lasts, then takes it away and
/// removes itself.
/// </summary>
public class BuffItem : MonoBehaviour
{
    [SerializeField]
    private Text NameText;

    [SerializeField]
    private Text TimeText;

    public BuffData Data { get; private set; }

    private BuffManager mManager;
    private float Timer;

    public void SetData(BuffData data, BuffManager manager)
    {
        Data = data;
        mManager = manager;
        NameText.text = data.Name + " 人气+" + data.Popularity;
        UpdateTime(data.Time);
        GameCore.Instance.TmpPopularity += data.Popularity;
        UIManager.Instance.RefreshPopularity();
    }

    /// <summary>
    /// Restarts the time left; adding the same buff again calls this instead of adding a second one.
    /// </summary>
    public void UpdateTime(int seconds)
    {
        Timer = seconds;
        TimeText.text = "剩余:" + seconds + "秒";
    }

    private void Update()
    {
        Timer -= Time.deltaTime;
        TimeText.text = "剩余:" + (int)System.Math.Ceiling(Timer) + "秒";
        if (Timer <= 0)
        {
            GameCore.Instance.TmpPopularity -= Data.Popularity;
            UIManager.Instance.RefreshPopularity();
            mManager.RemoveBuff(this);
            Destroy(gameObject);
        }
    }
}
