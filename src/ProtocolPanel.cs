/// <summary>
/// Protocol (terms) screen; only UIManager holds it, and nothing opens it or calls its Init.
/// </summary>
public class ProtocolPanel : PopupPanel
{
}
