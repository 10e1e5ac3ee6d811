/*
 * Applies the player's equipped cosmetics. A dress switches the Spine skeleton's skin through a
 * cloth-table lookup. Hair, hat, glasses or mustache each show one UISprite from a loaded atlas
 * and hide the other three. It handles LobbyActive, which reapplies the stored equipment, and
 * Change_Skin, whose payload is read as skin type, atlas enum, then skin name. Accessory sprite
 * names come from DataManager's commonInfo.ApplyEtc, not from the event.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using Newtonsoft.Json;
using System.Collections.Generic;

public class PlayerSkin : GameEventHandler
{
    public SkeletonAnimation m_SpineAnimation = null;

    Dictionary<string, GameObject> Dic_SkinObject = new Dictionary<string, GameObject>();
    public UISprite img_HairSkin;
    public UISprite img_HatSkin;
    public UISprite img_GlassSkin;
    public UISprite img_MustacheSkin;

    public string ApplySkin = null;
    public string ApplyDress = null;
    public string ApplyEtc = null;  // 선글라스 ...악세사리....

    void Awake()
    {
        // Cached here, but fetched again before use in LobbyActive and in the DRESS branch.
        m_SpineAnimation = GetComponent<SkeletonAnimation>();
        // All accessory sprites start hidden until a Change_Skin event turns one on.
        img_HairSkin.enabled = false;
        img_HatSkin.enabled = false;
        img_GlassSkin.enabled = false;
        img_MustacheSkin.enabled = false;
    }

    void Start () {
    }

    void OnEnable()
    {
        // Registration runs on every enable; delivery of these events comes through the
        // GameEventHandler base.
        RegisterGameEvent(GameEventType.LobbyActive);
        RegisterGameEvent(GameEventType.Change_Skin);
    }
    void OnDisable()
    {

    }

    public override void OnDestroy()
    {
        // Keeps the base class's teardown running; extra cleanup should be added around this call.
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        // Every event is dropped when no SkeletonAnimation was found, including accessory changes
        // that never use the skeleton.
        if (m_SpineAnimation == null)
            return;
        switch (ge.event_type)
        {
            case GameEventType.LobbyActive:
                // Reapplies the stored equipment through commonInfo, then fetches the Spine
                // component again.
                DataManager.GetData.commonInfo.ApplyEquipSkin();
                m_SpineAnimation = GetComponent<SkeletonAnimation>();
                break;

            case GameEventType.Change_Skin:
                {
                    // The payload is read in a fixed order (skin type, atlas enum, skin name),
                    // which must match how the event was written.
                    PlayerSkinType skinType = ge.ReadEnum<PlayerSkinType>();

                    if (skinType == PlayerSkinType.DRESS)
                    {
                        string _atlasName = ge.ReadEnum<SkinAtlasName>().ToString();
                        string _SkinName = ge.ReadString();

                        // An empty dress name falls back to skin_00; accessory names are passed on
                        // unchanged.
                        if (_SkinName.Equals(string.Empty))
                        {
                            SetSkin(skinType, _atlasName, "skin_00");                   
                        }
                        else
                        {
                            SetSkin(skinType, _atlasName, _SkinName);
                        }
                    }
                    else
                    {
                        string _atlasName = ge.ReadEnum<SkinAtlasName>().ToString();
                        string _SkinName = ge.ReadString();

                        SetSkin(skinType, _atlasName, _SkinName);
                    }

                    break;
                }           
        }
    }


    void SetSkin( PlayerSkinType _SkinType, string _atlasName, string _SkinName)
    {
        // Both fields are refreshed from commonInfo on every call. The accessory branches read
        // commonInfo.ApplyEtc again rather than using _SkinName.
        ApplyEtc = DataManager.GetData.commonInfo.ApplyEtc;
        ApplyDress = DataManager.GetData.commonInfo.ApplyDress;

        switch (_SkinType)
        {
            case PlayerSkinType.DRESS:
                {
                    m_SpineAnimation = GetComponent<SkeletonAnimation>();

                    // Finds the row whose icon_name equals the event's name and applies that row's
                    // skin_name. With no match, skin_00 is applied instead.
                    var item = MonoSingleton<TableManager>.Instance.cloth_table.cloth_list.Find((r) => { return r.icon_name.Equals(_SkinName); });

                    if (item != null)
                    {
                        // The skin changes only while the skeleton exists and the object is
                        // active; otherwise the call does nothing.
                        if (m_SpineAnimation.skeleton != null && gameObject.activeInHierarchy && gameObject.activeSelf)
                        {
                            m_SpineAnimation.skeleton.SetSkin(item.skin_name);
                        }
                    }
                    else
                    {
                        if (m_SpineAnimation.skeleton != null && gameObject.activeInHierarchy && gameObject.activeSelf)
                        {
                            m_SpineAnimation.skeleton.SetSkin("skin_00");
                        }
                    }
                }
                break;

            case PlayerSkinType.HAIR:
                {
                    // Every accessory branch follows this pattern: load the atlas by name, give
                    // this sprite ApplyEtc as its sprite name, and hide the other three, so at
                    // most one accessory shows. A missing atlas hides only this sprite.
                    UIAtlas ui = MonoSingleton<SkinController>.Instance.LoadAtlas(_atlasName);

                    if (ui)
                    {
                        string SetSkinName = DataManager.GetData.commonInfo.ApplyEtc;

                        // An empty ApplyEtc keeps the sprite hidden, although the atlas and sprite
                        // name are still assigned.
                        img_HairSkin.enabled = SetSkinName == string.Empty ? false : true;
                        img_HairSkin.gameObject.layer = 5;
                        img_HairSkin.atlas = ui;
                        img_HairSkin.spriteName = SetSkinName;
                        img_HatSkin.enabled = false;
                        img_GlassSkin.enabled = false;
                        img_MustacheSkin.enabled = false;
                    }
                    else
                    {
                        img_HairSkin.enabled = false;
                    }
                    break;
                }
            case PlayerSkinType.HAT:
                {
                    UIAtlas ui = MonoSingleton<SkinController>.Instance.LoadAtlas(_atlasName);

                    if (ui)
                    {
                        string SetSkinName = DataManager.GetData.commonInfo.ApplyEtc;

                        // Same as the hair branch, with the hat sprite shown and hair, glasses and
                        // mustache hidden.
                        img_HatSkin.enabled = SetSkinName == string.Empty ? false : true;
                        img_HatSkin.gameObject.layer = 5;
                        img_HatSkin.atlas = ui;               
                        img_HatSkin.spriteName = SetSkinName;
                        img_HairSkin.enabled = false;
                        img_GlassSkin.enabled = false;
                        img_MustacheSkin.enabled = false;
                    }
                    else
                    {
                        img_HatSkin.enabled = false;
                    }
                    break;
                }
                
            case PlayerSkinType.GLASS:
                {
                    UIAtlas ui = MonoSingleton<SkinController>.Instance.LoadAtlas(_atlasName);

                    if (ui)
                    {
                        string SetSkinName = DataManager.GetData.commonInfo.ApplyEtc;

                        // Same pattern again; here the glasses sprite is the only one left
                        // enabled.
                        img_GlassSkin.enabled = SetSkinName == string.Empty ? false : true;
                        img_GlassSkin.gameObject.layer = 5;
                        img_GlassSkin.atlas = ui;
                        img_GlassSkin.spriteName = SetSkinName;
                        img_HairSkin.enabled = false;
                        img_HatSkin.enabled = false;
                        img_MustacheSkin.enabled = false;
                    }
                    else
                    {
                        img_GlassSkin.enabled = false;
                    }
                    break;
                }
            case PlayerSkinType.MUSTACHE:
                {
                    UIAtlas ui = MonoSingleton<SkinController>.Instance.LoadAtlas(_atlasName);

                    if (ui)
                    {
                        string SetSkinName = DataManager.GetData.commonInfo.ApplyEtc;

                        // Same pattern again; here the mustache sprite is the only one left
                        // enabled.
                        img_MustacheSkin.enabled = SetSkinName == string.Empty ? false : true;
                        img_MustacheSkin.gameObject.layer = 5;
                        img_MustacheSkin.atlas = ui;
                        img_MustacheSkin.spriteName = SetSkinName;
                        img_HairSkin.enabled = false;
                        img_HatSkin.enabled = false;
                        img_GlassSkin.enabled = false;
                    }
                    else
                    {
                        img_MustacheSkin.enabled = false;
                    }
                    break;
                }
              
        }
    }
      

    /// <summary>
    /// Hides only the hair sprite; the other accessory sprites keep their current state.
    /// </summary>
    public void ClearHair()
    {
        img_HairSkin.enabled = false;
    }
}
