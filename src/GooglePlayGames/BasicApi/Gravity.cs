/*
 * Popup placement values taken by IClientImpl.SetGravityForPopups. Each member has an explicit
 * number, so reordering members does not change what is passed.
 */
namespace GooglePlayGames.BasicApi
{
    public enum Gravity
    {
        TOP = 48,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1
    }
}
