// Stand-in for the NeonFramework namespace: src names it in a using only, so it just has to exist.
namespace NeonFramework { class _NS { } }
