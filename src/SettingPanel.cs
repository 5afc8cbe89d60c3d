using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Music on/off (MUSIC_ENABLE, default on) and the notch value (NOTCH_VALUE, default 0).
/// </summary>
public class SettingPanel : PopupPanel
{
    [SerializeField]
    private EButton MusicButton;

    [SerializeField]
    private InputField NotchInput;

    public override void Init()
    {
        base.Init();
        MusicButton.SetClickEvent(OnClickMusic);
        NotchInput.SetEndEditEvent(OnEndEditNotch);
    }

    private void OnEnable()
    {
        ShowValues();
    }

    private void ShowValues()
    {
        MusicButton.SetText(PlayerPrefs.GetInt("MUSIC_ENABLE", 1) == 1 ? "音乐:开" : "音乐:关");
        NotchInput.text = PlayerPrefs.GetFloat("NOTCH_VALUE", 0).ToString();
    }

    private void OnClickMusic()
    {
        int enable = PlayerPrefs.GetInt("MUSIC_ENABLE", 1) == 1 ? 0 : 1;
        PlayerPrefs.SetInt("MUSIC_ENABLE", enable);
        PlayerPrefs.Save();
        AudioManager.Instance.SetBGMVolume(enable);
        ShowValues();
    }

    private void OnEndEditNotch(string text)
    {
        // Text that is not a number changes nothing and the stored value is shown again.
        float value;
        if (float.TryParse(text, out value))
        {
            PlayerPrefs.SetFloat("NOTCH_VALUE", value);
            PlayerPrefs.Save();
            UIManager.Instance.NotchFix();
        }
        ShowValues();
    }
}
