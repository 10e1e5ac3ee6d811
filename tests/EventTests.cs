/*
 * Pins down how game events reach handlers: each Probe logs one int and one string read from every
 * event it gets, and each test registers probes, changes their state, sends one event and compares
 * the logs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The event system's rules that the game's handlers rely on.</summary>
public class EventTests
{
	public class Probe : GameEventHandler
	{
		public readonly List<object> got = new List<object>();
		/// <summary>
		/// Reading an int then a string on an event with no items gives 0 and null, which the
		/// second test expects.
		/// </summary>
		public override void HandleGameEvent(GameEvent ge) { got.Add(ge.ReadInt()); got.Add(ge.ReadString()); }
	}

	[Fact]
	public void HandlersOnInactiveObjectsGetEachEventOnceAndReadFromTheFirstItem()
	{
		Sandbox.Run(() =>
		{
			var a = new GameObject("a").AddComponent<Probe>();
			var b = new GameObject("b").AddComponent<Probe>();
			a.RegisterGameEvent(GameEventType.Update_Coin);
			// The repeated registration must still deliver one event, so a.got holds a single
			// pair.
			a.RegisterGameEvent(GameEventType.Update_Coin);
			b.RegisterGameEvent(GameEventType.Update_Coin);
			b.gameObject.SetActive(false);
			// ReadInt returning 7 shows the reads begin at 7 and the null before it is not read as
			// an item.
			NJUtil.SendGameEvent(GameEventType.Update_Coin, null, 7, "x");
			Assert.Equal(new object[] { 7, "x" }, a.got);
			Assert.Equal(new object[] { 7, "x" }, b.got);
		});
	}

	[Fact]
	public void ReadingPastTheEndGivesTheDefaultAndUnregisteredOrDestroyedHandlersHearNothing()
	{
		Sandbox.Run(() =>
		{
			var a = new GameObject("a").AddComponent<Probe>();
			var b = new GameObject("b").AddComponent<Probe>();
			var c = new GameObject("c").AddComponent<Probe>();
			foreach (var p in new[] { a, b, c }) p.RegisterGameEvent(GameEventType.Close_UI);
			b.UnregisterGameEvent();
			Object.DestroyImmediate(c.gameObject);
			NJUtil.SendGameEvent(GameEventType.Close_UI);
			Assert.Equal(new object[] { 0, null }, a.got);
			Assert.Empty(b.got);
			Assert.Empty(c.got);
		});
	}
}
