// Stand-in for DOTween (DG.Tweening): src names the namespace in a using only and starts no
// tween, so nothing more is defined.
namespace DG.Tweening { class _NS { } }
