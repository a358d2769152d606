// Stand-in for the SimpleJson library: src/ only imports the namespace (STRIPPER/Network.cs), no
// member is called, so the class is empty.
namespace SimpleJson
{
    public static class SimpleJson { }
}
