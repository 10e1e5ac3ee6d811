/*
 * Tween direction. Reverse is -1 and Forward is 1, so the value works as a sign, with Toggle = 0
 * between them.
 */
namespace AnimationOrTween
{
    [DoNotObfuscateNGUI]
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}
