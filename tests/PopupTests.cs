/*
 * Exercises the lobby's popup flow inside a fresh sandboxed run. The View_UI and Close_UI game
 * events open and close the option popup. A click or touch becomes a Touched game event, which a
 * probe component counts. The ShowAlertMessage event fills and opens the one-button popup. Each
 * test ends by checking that the engine logged no errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The popup opener, the tap path and the alert, from the start program.</summary>
public class PopupTests
{
	/// <summary>
	/// Counts Touched events. It registers for them in Awake, so it receives nothing before
	/// AddComponent has run that method.
	/// </summary>
	public class TouchProbe : GameEventHandler
	{
		public int taps;
		void Awake() { RegisterGameEvent(GameEventType.Touched); }
		public override void HandleGameEvent(GameEvent ge) { taps++; }
	}

	[Fact]
	public void ViewUIOpensTheOptionPopupOnceWithItsCaptionsAndCloseUIClosesIt()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			NJUtil.SendGameEvent(GameEventType.View_UI, PrefabName.Lobby_Popup_Option);
			var option = UIController.GetUIObject(PrefabName.Lobby_Popup_Option).GetComponent<Lobby_Popup_Option>();
			Assert.True(option.gameObject.activeInHierarchy && UIController.isOption);
			Assert.Equal(new[] { "Language", "No Ads" }, new[] { option.Label_Language.text, option.Label_NoAds.text });
			NJUtil.SendGameEvent(GameEventType.Close_UI, prefabname: PrefabName.Lobby_Popup_Option);
			Assert.False(option.gameObject.activeInHierarchy);
			// Two View_UI sends in a row reuse the one popup instance instead of building a
			// second, which the single-object check below confirms.
			NJUtil.SendGameEvent(GameEventType.View_UI, PrefabName.Lobby_Popup_Option);
			NJUtil.SendGameEvent(GameEventType.View_UI, PrefabName.Lobby_Popup_Option);
			Assert.True(option.gameObject.activeInHierarchy);
			Assert.Single(Object.FindObjectsOfType<Lobby_Popup_Option>());
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void ATapBecomesTouchedExceptWhileTheMembershipPopupIsOpen()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			var probe = new GameObject("probe").AddComponent<TouchProbe>();
			Input.Click(new Vector3(300, 200, 0));
			Engine.RunFrames(1);
			// The click and the Began touch each count as a tap, while the Moved touch does not,
			// so the count after the three inputs is 2.
			Input.AddTouch(new Touch { phase = TouchPhase.Began });
			Engine.RunFrames(1);
			Input.AddTouch(new Touch { phase = TouchPhase.Moved });
			Engine.RunFrames(1);
			Assert.Equal(2, probe.taps);
			// With the membership popup open, the same click produces no Touched event, so the
			// count stays at 2.
			UI_Lobby.inst.OnClickButton_VIP();
			Input.Click(new Vector3(300, 200, 0));
			Engine.RunFrames(1);
			Assert.Equal(2, probe.taps);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void ShowAlertMessageShowsTheMessageInTheOneButtonPopupAndOKClosesIt()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			// The second argument is null, and the message text goes in the third.
			NJUtil.SendGameEvent(GameEventType.ShowAlertMessage, null, "Hello");
			var popup = UIController.GetUIObject(PrefabName.Lobby_Popup_Btn_1).GetComponent<Lobby_Popup_One_Button>();
			Assert.Equal(new[] { "Hello", "OK" }, new[] { popup.Label_Description.text, popup.Label_Button.text });
			popup.OnClickButton_OK();
			Assert.False(popup.gameObject.activeInHierarchy);
			Assert.Empty(Engine.Errors);
		});
	}
}
