// Stand-in for UnityEngine (Unity 5.x): particles, uGUI Canvas and render settings, which keep state only.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public class Canvas : Behaviour
    {
    }

    public sealed class RenderSettings
    {
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
    }
}
