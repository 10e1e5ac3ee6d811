/*
 * Shows the equipped skin part on a four-slot icon in response to Change_Skin game events,
 * registered in Awake and unregistered on destroy. The handler reads the payload in a fixed order
 * (skin type, atlas enum, sprite name) and shows only the slot whose keyword appears in the sprite
 * name.
 */
using UnityEngine;

public class Icon_Equip : GameEventHandler
{
	public UISprite img_Hair;
	public UISprite img_Hat;
	public UISprite img_Mustache;
	public UISprite img_Glass;

	private void Awake()
	{
		RegisterGameEvent(GameEventType.Change_Skin);
	}

	// Use this for initialization
	private void Start()
	{
	}

	public override void OnDestroy()
	{
		UnregisterGameEvent();
		base.OnDestroy();
	}

	public override void HandleGameEvent(GameEvent ge)
	{
		GameEventType event_type = ge.event_type;
		switch (event_type)
		{
			case GameEventType.Change_Skin:
			{
				PlayerSkinType _changeType = ge.ReadEnum<PlayerSkinType>();
				// A dress change leaves the icon untouched, and the remaining fields are not
				// read.
				if (_changeType != PlayerSkinType.DRESS)
				{
					img_Hair.gameObject.SetActive(false);
					img_Hat.gameObject.SetActive(false);
					img_Mustache.gameObject.SetActive(false);
					img_Glass.gameObject.SetActive(false);

					// These reads consume the payload in sequence, so they must follow the skin
					// type read.
					string atlasName = ge.ReadEnum<SkinAtlasName>().ToString();
					string spriteName = ge.ReadString();

					UIAtlas atlas = MonoSingleton<SkinController>.Instance.LoadAtlas(atlasName);

					// Checks run Hair, Hat, Mustache, Glass in that order, so a name with two
					// keywords goes to the first; a name with none leaves every slot hidden.
					if (spriteName.Contains("Hair"))
					{
						img_Hair.gameObject.SetActive(true);
						img_Hair.atlas = atlas;
						img_Hair.spriteName = spriteName;
					}
					else if (spriteName.Contains("Hat"))
					{
						img_Hat.gameObject.SetActive(true);
						img_Hat.atlas = atlas;
						img_Hat.spriteName = spriteName;
					}
					else if (spriteName.Contains("Mustache"))
					{
						img_Mustache.gameObject.SetActive(true);
						img_Mustache.atlas = atlas;
						img_Mustache.spriteName = spriteName;
					}
					else if (spriteName.Contains("Glass"))
					{
						img_Glass.gameObject.SetActive(true);
						img_Glass.atlas = atlas;
						img_Glass.spriteName = spriteName;
					}

					// An empty ApplyEtc hides every slot again, overriding the part just shown.
					if (DataManager.GetData.commonInfo.ApplyEtc.Equals(string.Empty))
					{
						img_Hair.gameObject.SetActive(false);
						img_Hat.gameObject.SetActive(false);
						img_Mustache.gameObject.SetActive(false);
						img_Glass.gameObject.SetActive(false);
					}
				}
				break;
			}
		}
	}
}
