// Stand-in for the "Stores" namespace of a store-links plug-in; the scripts import it and call
// nothing in it.
namespace Stores
{
    internal static class Namespace
    {
    }
}
