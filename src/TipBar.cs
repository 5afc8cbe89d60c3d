using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows each tip in turn for 1.5 s. Only the Bar child is hidden, so this object stays active and
/// its Update keeps counting.
/// </summary>
public class TipBar : MonoEnhanced
{
    [SerializeField]
    private GameObject Bar;

    [SerializeField]
    private Text MessageText;

    private float Timer;
    private Queue<string> Messages = new Queue<string>();

    public override void Init()
    {
        base.Init();
        Bar.Hide();
    }

    public void AddMessage(string msg)
    {
        Messages.Enqueue(msg);
    }

    private void Update()
    {
        Timer -= Time.deltaTime;
        if (Timer > 0)
        {
            return;
        }
        if (Messages.Count > 0)
        {
            MessageText.text = Messages.Dequeue();
            Timer = 1.5f;
            Bar.Show();
        }
        else
        {
            Bar.Hide();
        }
    }
}
