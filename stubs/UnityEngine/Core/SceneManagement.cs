// Stand-in for UnityEngine.SceneManagement (Unity 5.x): only imported by the game, nothing used.
namespace UnityEngine.SceneManagement
{
    // A namespace exists in another assembly only through a type in it.
    public struct Scene
    {
    }
}
