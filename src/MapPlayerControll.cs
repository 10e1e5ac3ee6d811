/*
 * The map tool's runner: while isDead the map's tiles stop moving (TileAction).
 */
public class MapPlayerControll : MonoSingleton<MapPlayerControll>
{
    public bool isDead;
}
