// Stand-in for the mshtml COM interop assembly (Microsoft HTML Object Library): only the type that
// Javascript.Interpreter names to keep the assembly referenced.
namespace mshtml
{
    public class HTMLDocumentClass
    {
    }
}
