/*
 * Choices about the target's enabled state before playing; DoNothing is 0 and is the default.
 */
namespace AnimationOrTween
{
    [DoNotObfuscateNGUI]
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    }
}
