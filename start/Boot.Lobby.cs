using UnityEngine;

public static partial class Boot
{
	/// <summary>The lobby's scene parts: the drone object holds Dron, each gauge slot's effect holds
	/// ColonEffect, and ObjectManager's BuffManager holds the alarm-ad timer ADBuff.</summary>
	static partial void WireLobby(ObjectManager om)
	{
		var lobby = om.Lobby.GetComponent<UI_Lobby>();
		lobby.Drone_Object.AddComponent<Dron>();
		foreach (var fx in lobby.FX_Colons) fx.AddComponent<ColonEffect>();
		om.BuffManager.AddComponent<ADBuff>();
	}
}
