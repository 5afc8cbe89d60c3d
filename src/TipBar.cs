using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one tip at a time for 1.5 s; a new tip replaces the current one. Only the Bar child is
/// hidden, so this object stays active and its Update keeps counting.
/// </summary>
public class TipBar : MonoEnhanced
{
    [SerializeField]
    private GameObject Bar;

    [SerializeField]
    private Text MessageText;

    private float Timer;

    public override void Init()
    {
        base.Init();
        Bar.Hide();
    }

    public void AddMessage(string msg)
    {
        MessageText.text = msg;
        Timer = 1.5f;
        Bar.Show();
    }

    private void Update()
    {
        if (Timer > 0)
        {
            Timer -= Time.deltaTime;
            if (Timer <= 0)
            {
                Bar.Hide();
            }
        }
    }
}
