/*
 * Draws one costume or accessory cell in the skin list and equips or unequips the item on click.
 * SetInfo stores the skin type, atlas, sprite and ownership, and registers the item with
 * SkinController. SetUI then draws the cell: it is marked new when it matches the stored newest
 * cloth or skin, and in use when its sprite is the applied one. Clicking an unowned item shows a
 * hint next to the cell. Clicking an owned item toggles it and broadcasts Change_Player for
 * dresses or Change_Skin for other types; Change_Skin makes every registered cell redraw.
 */
using Neon;
using UnityEngine;

public class Grid_SkinItem : GameEventHandler
{
    public  GameObject  newItem;
    public  GameObject  useItem;
    public  GameObject  norItem;
    public  GameObject  imgDark;
    public  GameObject  imgLock;

    public  UISprite    img_Hair;
    public  UISprite    img_Hat;
    public  UISprite    img_Mustache;
    public  UISprite    img_Glass;
    public  UISprite    img_Closet;

    public  UISprite    img_bg;

    /// <summary>
    /// Decides which image the cell shows and which applied value (ApplyDress or ApplyEtc) it is
    /// compared with.
    /// </summary>
    private PlayerSkinType m_SkinType;
    private SkinAtlasName   m_AtlasName;

    /// <summary>
    /// The item's sprite name. Together with m_AtlasName it identifies the item when checking
    /// against the newest cloth and skin, and it is the value stored as the applied dress or
    /// accessory.
    /// </summary>
    public  string      SpriteName;
    
    /// <summary>
    /// When false, the cell is drawn darkened with a lock, and a click shows the requirement hint
    /// instead of equipping.
    /// </summary>
    private bool        isOwner;
    void Awake()
    {
        this.RegisterGameEvent(GameEventType.Change_Skin);
    }
    public  void    Start()
    {
        
    }
    public override void OnDestroy()
    {
        this.UnregisterGameEvent();
        base.OnDestroy();
    }
    /// <summary>
    /// Change_Skin is sent by any cell's click, so every registered cell redraws its in-use mark
    /// after any one of them changes.
    /// </summary>
    public override void HandleGameEvent(GameEvent ge)
    {
        switch(ge.event_type)
        {
            case GameEventType.Change_Skin   :  this.SetUI(); break;
        }
    }
    public  void    SetInfo(PlayerSkinType _SkinType, SkinAtlasName _Atlas, string _Sprite, bool _owner)
    {
        m_SkinType  = _SkinType;
        m_AtlasName = _Atlas;
        SpriteName  = _Sprite;
        isOwner     = _owner;
        MonoSingleton<SkinController>.Instance.AddRewardSpine(m_SkinType, m_AtlasName, this.SpriteName);
    }
    public  void    SetUI()
    {
        this.img_Hair.gameObject.SetActive(false);
        this.img_Mustache.gameObject.SetActive(false);
        this.img_Glass.gameObject.SetActive(false);
        this.img_Closet.gameObject.SetActive(false);
        this.img_Hat.gameObject.SetActive(false);
        this.img_bg.gameObject.SetActive(false);

        TableContext_Cloth.Cloth_Node _cloth    = DataManager.GetData.commonInfo.m_newCloth;
        TableContext_Item.Item_Node   _skin     = DataManager.GetData.commonInfo.m_newSkin;

        // An item counts as new when both atlas and sprite name match the newest cloth or, failing
        // that, the newest skin.
        bool bNewItem = false;

        if (   (null != _cloth) && 
                this.m_AtlasName == _cloth.atlas_name && 
                this.SpriteName == _cloth.icon_name)
        {
            bNewItem = true;
        }
        else if((null != _skin) && 
                this.m_AtlasName == _skin.atlas_name && 
                this.SpriteName  == _skin.icon_name)
        {
            bNewItem = true;
        }

        // All non-dress types share the single ApplyEtc value. Equipping a hat therefore replaces
        // whichever other accessory was applied, and that accessory's in-use mark clears on its
        // next redraw.
        bool bUseItem   = m_SkinType == PlayerSkinType.DRESS ? DataManager.GetData.commonInfo.ApplyDress.Equals(SpriteName) : DataManager.GetData.commonInfo.ApplyEtc.Equals(SpriteName);

        this.norItem.SetActive(true);
        this.newItem.SetActive( bNewItem );
        this.useItem.SetActive( bUseItem );
        this.imgDark.SetActive( !isOwner );
        this.imgLock.SetActive( !isOwner );

        // Get skin atlas for all
        UIAtlas atlas = MonoSingleton<SkinController>.Instance.LoadAtlas(m_AtlasName.ToString());
        // Only the image for the cell's own type is shown. Dresses are drawn without the img_bg
        // backdrop; the other four types are drawn with it.
        switch (this.m_SkinType)
        {

            case PlayerSkinType.DRESS:
                this.img_Closet.gameObject.SetActive(true);
                this.img_Closet.atlas = atlas;
                this.img_Closet.spriteName = SpriteName;

                break;

            case PlayerSkinType.GLASS:
                this.img_bg.gameObject.SetActive(true);
                this.img_Glass.gameObject.SetActive(true);
                this.img_Glass.atlas = atlas;
                this.img_Glass.spriteName = SpriteName;
                break;

            case PlayerSkinType.HAIR:
                this.img_bg.gameObject.SetActive(true);
                this.img_Hair.gameObject.SetActive(true);
                this.img_Hair.atlas = atlas;
                this.img_Hair.spriteName = SpriteName;
                break;

            case PlayerSkinType.HAT:
                this.img_bg.gameObject.SetActive(true);
                this.img_Hat.gameObject.SetActive(true);
                this.img_Hat.atlas = atlas;
                this.img_Hat.spriteName = SpriteName;
                break;

            case PlayerSkinType.MUSTACHE:
                this.img_bg.gameObject.SetActive(true);
                this.img_Mustache.gameObject.SetActive(true);
                this.img_Mustache.atlas = atlas;
                this.img_Mustache.spriteName = SpriteName;
                break;
        }
    }
    public  void    OnClick_Button()
    {
        TableContext_Cloth.Cloth_Node _cloth    = DataManager.GetData.commonInfo.m_newCloth;
        TableContext_Item.Item_Node   _skin     = DataManager.GetData.commonInfo.m_newSkin;

        bool bNewItem = false;

        if (   (null != _cloth) && 
   this.m_AtlasName == _cloth.atlas_name && 
   this.SpriteName  == _cloth.icon_name)
        {
            bNewItem = true;
        }
        else if((null != _skin) && 
                this.m_AtlasName == _skin.atlas_name && 
                this.SpriteName  == _skin.icon_name)
        {
            bNewItem = true;
        }

        // Both the newest cloth and the newest skin are cleared when either one matches, so after
        // the next redraw no cell shows the new mark.
        if( bNewItem )
        {
            this.newItem.SetActive(false);
            DataManager.GetData.commonInfo.m_newCloth    = null;
            DataManager.GetData.commonInfo.m_newSkin     = null;
        }

        if (false == isOwner)
        {
            // The hint shows the stage panel for dresses and the box panel for other types, placed
            // at this cell's position.
            UI_Lobby.inst.uiSkinNeed.SetActive(true);
            UI_Lobby.inst.uiSkinStage.SetActive(m_SkinType == PlayerSkinType.DRESS);
            UI_Lobby.inst.uiSkinBox.SetActive(m_SkinType != PlayerSkinType.DRESS);
            UI_Lobby.inst.uiSkinNeed.transform.position = this.gameObject.transform.position;

            MMotion.Remove(UI_Lobby.inst.gameObject, "NEED ICON");
            // The motion runs for the duration passed as 2.0f. The hint hides when the motion
            // reaches its end (rt of 1), or once the cell has moved more than 0.01 vertically away
            // from the hint, for example when the list scrolls. Removing the motion first keeps an
            // earlier hint's motion from running alongside this one.
            MMotion.Begin(UI_Lobby.inst.gameObject, "NEED ICON", 2.0f, (rt) =>
            {
                float _gapY = UI_Lobby.inst.uiSkinNeed.transform.position.y - this.gameObject.transform.position.y;
                if (rt == 1 || _gapY > 0.01 || _gapY < -0.01 )
                {
                    UI_Lobby.inst.uiSkinNeed.SetActive(false);
                }

            });

            return;
        }
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "set_cloth");


        // Clicking the applied item again unequips it by storing an empty string. Example: with
        // ApplyDress "A", clicking "A" stores "" and sends Change_Player with "", while clicking
        // "B" stores "B".
        if (m_SkinType == PlayerSkinType.DRESS)
        {
            if (DataManager.GetData.commonInfo.ApplyDress.Equals(SpriteName) == false)
            {
                DataManager.GetData.commonInfo.ApplyDress = SpriteName;
                NJUtil.SendGameEvent(GameEventType.Change_Player, null, SpriteName);
            }
            else
            {
                DataManager.GetData.commonInfo.ApplyDress = string.Empty;
                NJUtil.SendGameEvent(GameEventType.Change_Player, null, string.Empty);
            }

        }
        else
        {
            if (DataManager.GetData.commonInfo.ApplyEtc.Equals(SpriteName) == false)
            {
                DataManager.GetData.commonInfo.ApplyEtc = SpriteName;
            }else
            {
                DataManager.GetData.commonInfo.ApplyEtc = string.Empty;
            }

            NJUtil.SendGameEvent(GameEventType.Change_Skin, null, m_SkinType, m_AtlasName, SpriteName);
        }

        // Redraws this cell in both branches, including the dress branch, which sends no
        // Change_Skin.
        this.SetUI();
    }

}
