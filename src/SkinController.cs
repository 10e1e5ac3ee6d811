/*
 * Skin art: LoadAtlas gives the NGUI atlas Resources/Atlas/<name> (a blank placeholder while the
 * art is missing). The closet lists each skin through AddRewardSpine; SettingRewardSpine dresses
 * the reward scene's spine in the listed skins the player wears.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinController : MonoSingleton<SkinController>
{
    Dictionary<string, KeyValuePair<PlayerSkinType, SkinAtlasName>> rewardSpines = new Dictionary<string, KeyValuePair<PlayerSkinType, SkinAtlasName>>();

    public UIAtlas LoadAtlas(string _atlasName)
    {
        return Resources.Load<UIAtlas>("Atlas/" + _atlasName);
    }

    public void AddRewardSpine(PlayerSkinType _skinType, SkinAtlasName _atlasName, string _spriteName)
    {
        rewardSpines[_spriteName] = new KeyValuePair<PlayerSkinType, SkinAtlasName>(_skinType, _atlasName);
    }

    public void SettingRewardSpine()
    {
        foreach (var skin in rewardSpines)
        {
            string worn = skin.Value.Key == PlayerSkinType.DRESS ? DataManager.GetData.commonInfo.ApplyDress : DataManager.GetData.commonInfo.ApplyEtc;
            if (skin.Key == worn)
                NJUtil.SendGameEvent(GameEventType.Change_Skin, null, skin.Value.Key, skin.Value.Value, skin.Key);
        }
    }
}
