/*
 * Inspector tuning for map tool tiles, read by TileAction: two slide speeds in units per physics
 * step and the on/off tile's shown and hidden times in seconds.
 */
using UnityEngine;

public class TileData : MonoSingleton<TileData>
{
    [Header("1번 타일 속도")]
    public float Tile_ONE_Speed = 5f;
    [Header("2번 타일 속도")]
    public float Tile_TWO_Speed = 10f;
    [Header("on/off 타일 유지시간(s)")]
    public float Tile_ONOFF_Speed = 1f;
    [Header("on/off 타일 유지시간이 끝나고 다시 나타나는 시간(s)")]
    public float Tile_ONOFF_Delay = 3f;
}
