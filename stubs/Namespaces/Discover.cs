// Stand-in for the Discover namespace, which the game imports but never uses.
namespace Discover
{
    internal static class NamespaceMarker
    {
    }
}
