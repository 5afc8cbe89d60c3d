/*
 * Runs a timed loading screen. OnLoadScene shows the panel, displays the day count since the first
 * recorded launch and picks a random duration of 1.25 to 2.25 s. Update fills ProgressBar with
 * Timer divided by that duration. When the duration elapses it calls OnLoadEnd, which switches to
 * the gaming UI, shows the help tip, resets the bar and starts the game through GameCore.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : MonoEnhanced
{
    [SerializeField]
    private ProgressBar ProgressBar;
    [SerializeField]
    private Text DaysText;
    private float LoadingTime;
    private float Timer;
    private bool IsLoading;
    public override void Init()
    {
        base.Init();
        Disable();
    }
    public void OnLoadScene()
    {
        Enable();
        // BEGIN_TIME holds a DateTime.ToBinary value stored as a string. The default "0" marks a
        // first launch, which records the current time and shows day 1.
        long binary = long.Parse(PlayerPrefs.GetString("BEGIN_TIME","0"));
        int days = 1;
        if (binary==0)
        {
            binary= System.DateTime.Now.ToBinary();
            PlayerPrefs.SetString("BEGIN_TIME", binary.ToString());
        }
        else
        {
            var now = System.DateTime.Now;
            var lastDate = System.DateTime.FromBinary(binary);
            // Whole elapsed days plus one. For example, 36 hours since the first launch gives 1 +
            // 1 = day 2.
            days = (int)(now-lastDate).TotalDays + 1;
        }
        DaysText.text = "这是你经营的第"+days+"天";
        LoadingTime = Random.Range(1.25f, 2.25f);
        Timer = 0;
        IsLoading = true;
    }

    private void OnLoadEnd()
    {
        IsLoading = false;
        Timer = LoadingTime = 0;
        UIManager.Instance.SwitchUI(UIType.GAMEING);
        UIManager.Instance.ShowpHelp();
        Disable();
        ProgressBar.value = 0;
        GameCore.Instance.OnGameBegining();
    }

    private void Update()
    {
        if (IsLoading)
        {
            Timer += Time.deltaTime;
            ProgressBar.value = Timer/ LoadingTime;
            if (Timer>= LoadingTime)
            {
                OnLoadEnd();
            }
                 
        }
    }
}
