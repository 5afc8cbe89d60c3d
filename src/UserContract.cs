/// <summary>
/// User agreement shown on the begin screen; BeginPanel only calls its Init.
/// </summary>
public class UserContract : MonoEnhanced
{
}
