/*
 * Draws one building category in a city together with its clothing reward button. SetUI loads the
 * building image from the category table and shows the cloth button in one of four states:
 * obtainable with a new badge, already owned and greyed out, locked, or hidden. When an
 * Unlock_Category event carries this category's index, the spot shows fireworks and, after half a
 * second, sends Unlock_City for the current city, which Grid_Spot uses for its unlock animation.
 */
using Neon;
using System.Collections;
using UnityEngine;

public class Grid_Stage : GameEventHandler
{
    public  GameObject  Button_Closet;
    public  GameObject  img_Lock;
    public  GameObject  img_New;
    public  GameObject  FX_Fire;
    public  GameObject  img_Building;
    public  UISprite    img_Dress;
    public  UISprite    img_button_Background;
    public  int CategoryIndex;
    public  GameObject particle;

    /// <summary>
    /// Cloth reward of this category, refreshed by SetUI. It is null when the category has none.
    /// </summary>
    private TableContext_Cloth.Cloth_Node ClothData;

    /// <summary>
    /// Events are registered only while the object is enabled and removed in OnDisable. Unity also
    /// calls OnDisable before destroying an active object, which is why OnDestroy does not
    /// unregister.
    /// </summary>
    void OnEnable()
    {
        this.RegisterGameEvent(GameEventType.Unlock_Category);
        this.RegisterGameEvent(GameEventType.ChangeCity);
    }
    void OnDisable()
    {
        this.UnregisterGameEvent();
    }

    public override void OnDestroy()
    {

        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch(ge.event_type)
        {
            case GameEventType.Unlock_Category   :
                int _index = ge.ReadInt();
                if (_index == this.CategoryIndex)
                {
                    this.Button_Closet.SetActive(false);
                    this.FX_Fire.SetActive(true);
                    StartCoroutine(Unlock_Stage());
                }

                break;

            case GameEventType.ChangeCity:
                break;
        }
    }

    public  void    SetUI()
    {
        this.FX_Fire.SetActive(false);
        this.Button_Closet.SetActive(false);
        this.img_Lock.SetActive(false);
        this.img_New.SetActive(false);

        // Both lookups need an entry whose index equals CategoryIndex; Find returns null when none
        // matches.
        string _atlasName = MonoSingleton<TableManager>.Instance.city_category_table.city_category.Find(item => item.index == this.CategoryIndex).atlas;
        string _imageName = MonoSingleton<TableManager>.Instance.city_category_table.city_category.Find(item => item.index == this.CategoryIndex).image;

        UIAtlas atlas = MonoSingleton<SkinController>.Instance.LoadAtlas(_atlasName);

        this.img_Building.GetComponent<UISprite>().atlas        = atlas;
        this.img_Building.GetComponent<UISprite>().spriteName   = _imageName;

        this.ClothData  = DataManager.GetData.commonInfo.GET_ClothData(this.CategoryIndex);

        // When the cloth can be taken, ClothData must be non-null, since its icon name is read
        // here.
        if (DataManager.GetData.commonInfo.CHECK_GET_Cloth(CategoryIndex))
        {
            this.img_Dress.spriteName = this.ClothData.icon_name;
            this.Button_Closet.SetActive(true);
            this.img_New.SetActive(true);
        }
        else if (this.ClothData != null)
        {
            this.img_Dress.spriteName = this.ClothData.icon_name;
            this.Button_Closet.SetActive(true);

            // The cloth counts as owned when haveClothList holds an entry with the same
            // skin_index. The button background is then dimmed to half brightness and its collider
            // disabled so it cannot be clicked. A cloth that is neither obtainable nor owned shows
            // the lock instead.
            if( null != DataManager.GetData.commonInfo.haveClothList.Find(item => item.skin_index == this.ClothData.skin_index))
            {
                this.Button_Closet.GetComponent<BoxCollider>().enabled = false;
                img_button_Background.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                this.img_New.SetActive(false);
            }else
            {
                this.img_Lock.SetActive(true);
            }
        }
        else
        {
            this.Button_Closet.SetActive(false);
        }
    }

    public  void    OnClickButton_BuyCloth()
    {
        if (DataManager.GetData.commonInfo.CHECK_GET_Cloth(this.CategoryIndex))
        {
            // UseOK is set false before the popup opens. The popup then receives BUY_DRESS and the
            // cloth's icon name.
            InGame_Popup_ImportCall.UseOK = false;
            NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.InGame_Popup_ImportCall);
            NJUtil.SendGameEvent(GameEventType.ChangePOPUP, null, ImportantCallType.BUY_DRESS, this.ClothData.icon_name);
        }else
        {
            NJUtil.SendGameEvent(GameEventType.PlaySound, null, "fail_001");
        }
    }

    private IEnumerator Unlock_Stage()
    {
        yield return new WaitForSeconds(0.5f);
        // The index sent is the current city's index, not this category's index.
        NJUtil.SendGameEvent(GameEventType.Unlock_City, null, DataManager.GetData.commonInfo.curcityIndex);
    }

    public  void    EventFirework()
    {
        FX_Fire.SetActive(true);

        particle.SetActive(true);
    }
}
