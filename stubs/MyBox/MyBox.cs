// Stand-in for the MyBox utility library: the scripts import its namespace and use nothing from it.
namespace MyBox
{
    // A type makes the namespace exist for the scripts that import it.
    internal static class NamespaceMarker { }
}
