// Stand-in for the AssemblyCSharp namespace, which the game imports but never uses.
namespace AssemblyCSharp
{
    internal static class NamespaceMarker
    {
    }
}
