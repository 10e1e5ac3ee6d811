/// <summary>
/// GameEvent subtype passing its type and memory-stream flag unchanged to the base constructor.
/// </summary>
public class NetworkGameEvent : GameEvent
{
	public NetworkGameEvent(GameEventType in_eventType, bool in_use_memory_stream = false) : base(in_eventType, in_use_memory_stream)
	{
	}
}
