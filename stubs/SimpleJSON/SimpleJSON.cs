// Stand-in for the SimpleJSON library: the scripts import the namespace and use nothing from it.
namespace SimpleJSON
{
    internal static class SimpleJSONNamespace { }
}
