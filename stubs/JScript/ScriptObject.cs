// Stand-in for Microsoft.JScript's ScriptObject and GlobalScope: a scope knows its engine; an
// object derived from GlobalScope is pushed onto the engine to give scripts its public members.
using Microsoft.JScript.Vsa;

namespace Microsoft.JScript
{
    public abstract class ScriptObject
    {
        public VsaEngine engine;
    }

    public class GlobalScope : ScriptObject
    {
        public GlobalScope(GlobalScope parent, VsaEngine engine)
        {
            this.engine = engine;
        }
    }
}
