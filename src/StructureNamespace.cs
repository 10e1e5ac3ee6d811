/// <summary>
/// Each struct pairs an int SortID with one table node; st_Interior also records ownership in the
/// have flag.
/// </summary>
public struct st_Dress
{
    public int SortID;
    public TableContext_Cloth.Cloth_Node ClothData;
}

public struct st_Interior
{
    public int SortID;
    public bool have;
    public TableContext_Mission.Reward_Node Node;
}

public struct st_Skin
{
    public int SortID;
    public TableContext_Item.Item_Node SkinData;
}
