// Stand-in for UnityEngine (Unity 5.x): immediate-mode GUI and Gizmos, no-ops that keep their static values.
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
    }

    public class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static int depth { get; set; }

        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }

    public class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options)
        {
        }
    }

    public sealed class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}
