// Stand-in for the ADODB COM interop assembly (Microsoft ActiveX Data Objects): only the type that
// Javascript.Interpreter names to keep the assembly referenced.
namespace ADODB
{
    public class Connection
    {
    }
}
