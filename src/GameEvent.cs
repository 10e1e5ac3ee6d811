/*
 * The game's event system: NJUtil.SendGameEvent builds a GameEvent (type plus a list of payload
 * objects) and GameEventSubject hands it at once to every GameEventHandler registered for that
 * type, active or not; each handler reads the payload from its first item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class GameEventHandler : MonoBehaviour
{
	/// <summary>
	/// Adds this handler to the type's list in GameEventSubject; registering twice for one type
	/// still leaves one entry.
	/// </summary>
	public void RegisterGameEvent(GameEventType in_geType)
	{
		GameEventSubject.Register(in_geType, this);
	}

	/// <summary>
	/// Same as the one-argument form: the object is not stored.
	/// </summary>
	public void RegisterGameEvent(GameEventType in_geType, object in_object)
	{
		RegisterGameEvent(in_geType);
	}

	public void UnregisterGameEvent()
	{
		GameEventSubject.Unregister(this);
	}

	/// <summary>
	/// Same as UnregisterGameEvent(): the handler leaves every type's list.
	/// </summary>
	public void UnregisterGameEvent(object in_object)
	{
		UnregisterGameEvent();
	}

	public virtual void HandleGameEvent(GameEvent ge)
	{
	}

	public virtual void OnDestroy()
	{
		UnregisterGameEvent();
	}
}

public class GameEvent
{
	public GameEventType event_type;
	public Action Callback;
	public List<Action> Callback_List;
	public object sender;

	/// <summary>
	/// Payload in write order; m_read is the read cursor, set back to 0 before each handler.
	/// </summary>
	List<object> m_items = new List<object>();
	int m_read;

	public GameEvent(GameEventType in_geType)
	{
		event_type = in_geType;
	}

	public GameEvent(GameEventType in_geType, bool use_memory_stream) : this(in_geType)
	{
	}

	public GameEvent(GameEventType in_geType, Action in_Callback, bool use_memory_stream) : this(in_geType)
	{
		Callback = in_Callback;
	}

	public void Write(object in_object)
	{
		m_items.Add(in_object);
	}

	public void WriteClass<T>(T in_object)
	{
		Write(in_object);
	}

	internal void ResetRead()
	{
		m_read = 0;
	}

	object Read()
	{
		// Past the end this gives null, so ReadInt and ReadFloat give 0, ReadBool false and
		// ReadString null.
		return m_read < m_items.Count ? m_items[m_read++] : null;
	}

	public int ReadInt()
	{
		return Convert.ToInt32(Read());
	}

	public float ReadFloat()
	{
		return Convert.ToSingle(Read());
	}

	public bool ReadBool()
	{
		return Convert.ToBoolean(Read());
	}

	public string ReadString()
	{
		object o = Read();
		return o == null ? null : o.ToString();
	}

	/// <summary>
	/// A boxed T is returned as is, a string is parsed by member name, and any other number is
	/// converted, so a boxed 2 gives the member whose value is 2.
	/// </summary>
	public T ReadEnum<T>() where T : struct
	{
		object o = Read();
		if (o == null) return default(T);
		if (o is T) return (T)o;
		if (o is string) return (T)Enum.Parse(typeof(T), (string)o);
		return (T)Enum.ToObject(typeof(T), o);
	}
}

public static class GameEventSubject
{
	static Dictionary<GameEventType, List<GameEventHandler>> s_handlers = new Dictionary<GameEventType, List<GameEventHandler>>();

	public static void Register(GameEventType in_geType, GameEventHandler in_handler)
	{
		List<GameEventHandler> list;
		if (!s_handlers.TryGetValue(in_geType, out list)) s_handlers[in_geType] = list = new List<GameEventHandler>();
		if (!list.Contains(in_handler)) list.Add(in_handler);
	}

	public static void Unregister(GameEventHandler in_handler)
	{
		foreach (var list in s_handlers.Values) list.Remove(in_handler);
	}

	public static bool Subject(GameEvent in_ge, bool in_bLoad = false)
	{
		List<GameEventHandler> list;
		bool delivered = false;
		if (s_handlers.TryGetValue(in_ge.event_type, out list))
		{
			// Unity's == makes destroyed handlers equal null, so this drops them before delivery.
			list.RemoveAll(h => h == null);
			// Loops over a copy, so handlers may register or unregister during delivery; the check
			// skips any removed earlier in this loop.
			foreach (var handler in list.ToArray())
			{
				if (handler == null || !list.Contains(handler)) continue;
				in_ge.ResetRead();
				delivered = true;
				// A handler's exception is logged and the remaining handlers still run.
				try { handler.HandleGameEvent(in_ge); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
		// Callbacks run even when no handler took the event; the return value tells whether any
		// did.
		if (in_ge.Callback != null) in_ge.Callback();
		if (in_ge.Callback_List != null) foreach (var callback in in_ge.Callback_List.ToArray()) callback();
		return delivered;
	}
}
