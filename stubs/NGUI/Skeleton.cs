// temp
public class UIRect : UnityEngine.MonoBehaviour {}
public class UIWidget : UIRect {}
public class UIBasicSprite : UIWidget {}
public class UISprite : UIBasicSprite {}
public class UITexture : UIBasicSprite {}
public class UILabel : UIWidget {}
public class UIPanel : UIRect {}
public class UIAnchor : UnityEngine.MonoBehaviour {}
public class UIProgressBar : UnityEngine.MonoBehaviour {}
public class UIButton : UnityEngine.MonoBehaviour {}
public class UIGrid : UnityEngine.MonoBehaviour {}
public class UITable : UnityEngine.MonoBehaviour {}
public class UICamera : UnityEngine.MonoBehaviour {}
public class UIAtlas : UnityEngine.MonoBehaviour {}
public class SpringPanel : UnityEngine.MonoBehaviour {}
public class UITweener : UnityEngine.MonoBehaviour {}
public class TweenPosition : UITweener {}
public class TweenScale : UITweener {}
public class TweenRotation : UITweener {}
public static class NGUITools {}
public class DoNotObfuscateNGUIAttribute : System.Attribute {}
namespace UnityEngine { public class Canvas : Behaviour {} }
namespace UnityEngine.UI { public class Text : UnityEngine.MonoBehaviour {} public class Image : UnityEngine.MonoBehaviour {} public class Button : UnityEngine.MonoBehaviour {} public class Toggle : UnityEngine.MonoBehaviour {} public class InputField : UnityEngine.MonoBehaviour {} public class TextGenerator {} public struct TextGenerationSettings {} }
namespace UnityEngine.Events { public delegate void UnityAction(); public delegate void UnityAction<T>(T a); }
namespace UnityEngine.EventSystems { class _X {} }
