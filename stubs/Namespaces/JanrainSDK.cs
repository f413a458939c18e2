// Stand-in for the JanrainSDK namespace, which the game imports but never uses.
namespace JanrainSDK
{
    internal static class NamespaceMarker
    {
    }
}
