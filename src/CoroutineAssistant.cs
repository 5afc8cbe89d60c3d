/// <summary>
/// Host object for coroutines; only its Init is called.
/// </summary>
public class CoroutineAssistant : SingletonMono<CoroutineAssistant>
{
}
