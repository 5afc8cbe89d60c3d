/// <summary>
/// Lottery screen; the scripts give it nothing beyond opening and closing.
/// </summary>
public class LotteryPanel : PopupPanel
{
}
