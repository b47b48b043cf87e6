// Stand-in for Microsoft.JScript.Vsa.VsaEngine (Microsoft.JScript.dll): one script engine with its
// assembly references, imported namespaces and pushed script objects. Jint does the evaluation.
using System;
using System.Collections.Generic;
using System.Reflection;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;
using Microsoft.Vsa;

namespace Microsoft.JScript.Vsa
{
    public class VsaEngine
    {
        /// <summary>
        /// Public top-level types of each referenced assembly by namespace, shared by all engines.
        /// </summary>
        private static readonly Dictionary<Assembly, Dictionary<string, List<Type>>> typesByNamespace = new Dictionary<Assembly, Dictionary<string, List<Type>>>();

        private readonly Options options;
        private readonly Engine jint;
        private readonly List<Assembly> references = new List<Assembly>();
        private readonly List<string> imports = new List<string>();
        private readonly Dictionary<JsValue, MemberInfo[]> methods = new Dictionary<JsValue, MemberInfo[]>();
        private readonly VsaItems items;
        private bool generateDebugInfo;

        /// <summary>
        /// Fast mode runs the scripts as strict code.
        /// </summary>
        private VsaEngine(bool fast, string[] assemblyNames)
        {
            foreach (string assemblyName in assemblyNames)
            {
                Assembly asm = LoadReference(assemblyName);
                if (!references.Contains(asm))
                    references.Add(asm);
            }
            options = new Options();
            options.Strict(fast);
            options.AllowClr(references.ToArray());
            jint = new Engine(options);
            items = new VsaItems(this);
        }

        public static GlobalScope CreateEngineAndGetGlobalScope(bool fast, string[] assemblyNames)
        {
            return new GlobalScope(null, new VsaEngine(fast, assemblyNames));
        }

        /// <summary>
        /// When set, a run-time error's message ends with the line and column it happened at, as a
        /// syntax error's does.
        /// </summary>
        public bool GenerateDebugInfo
        {
            // In this stub the flag only changes run-time error messages. The real engine uses it
            // to emit debug information with the compiled code.
            get { return generateDebugInfo; }
            set { generateDebugInfo = value; }
        }

        public IVsaItems Items
        {
            get { return items; }
        }

        /// <summary>
        /// The public methods, properties and fields (static and instance) that the object's own
        /// classes declare become globals, over any global of the same name. A method called with
        /// fewer arguments than it takes gets undefined for the rest.
        /// </summary>
        public void PushScriptObject(ScriptObject obj)
        {
            Type type = obj.GetType();
            ObjectInstance staticMembers = TypeReference.CreateTypeReference(jint, type);
            ObjectInstance instanceMembers = ObjectWrapper.Create(jint, obj, type);
            Dictionary<string, List<MethodInfo>> overloads = new Dictionary<string, List<MethodInfo>>();
            foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy))
            {
                if (member.DeclaringType.IsAssignableFrom(typeof(GlobalScope)))
                    continue;
                if (member is MethodInfo && !((MethodInfo)member).IsSpecialName)
                {
                    if (!overloads.ContainsKey(member.Name))
                        overloads[member.Name] = new List<MethodInfo>();
                    overloads[member.Name].Add((MethodInfo)member);
                }
                else if (member is PropertyInfo || member is FieldInfo)
                {
                    bool isStatic = member is FieldInfo ? ((FieldInfo)member).IsStatic : ((PropertyInfo)member).GetAccessors()[0].IsStatic;
                    ObjectInstance target = isStatic ? staticMembers : instanceMembers;
                    string name = member.Name;
                    ClrFunction getter = new ClrFunction(jint, "get " + name, (thisObj, args) => target.Get(name));
                    ClrFunction setter = new ClrFunction(jint, "set " + name, (thisObj, args) =>
                    {
                        target.Set(name, args.Length > 0 ? args[0] : JsValue.Undefined);
                        return JsValue.Undefined;
                    });
                    jint.Global.DefineOwnProperty(name, new GetSetPropertyDescriptor(getter, setter, false, true));
                }
            }
            foreach (KeyValuePair<string, List<MethodInfo>> pair in overloads)
            {
                string name = pair.Key;
                int arity = int.MaxValue;
                bool isStatic = false;
                foreach (MethodInfo method in pair.Value)
                {
                    arity = Math.Min(arity, method.GetParameters().Length);
                    isStatic |= method.IsStatic;
                }
                ObjectInstance target = isStatic ? staticMembers : instanceMembers;
                ClrFunction function = new ClrFunction(jint, name, (thisObj, args) =>
                {
                    if (args.Length < arity)
                    {
                        JsValue[] padded = new JsValue[arity];
                        for (int i = 0; i < arity; i++)
                            padded[i] = i < args.Length ? args[i] : JsValue.Undefined;
                        args = padded;
                    }
                    return jint.Call(target.Get(name), target, args);
                });
                methods[function] = pair.Value.ToArray();
                jint.Global.DefineOwnProperty(name, new PropertyDescriptor(function, true, false, true));
            }
        }

        internal void AddReference(string assemblyName)
        {
            Assembly asm = LoadReference(assemblyName);
            if (references.Contains(asm))
                return;
            references.Add(asm);
            options.Interop.AllowedAssemblies.Add(asm);
            foreach (string importNamespace in imports)
                DefineTypes(asm, importNamespace);
        }

        internal void Import(string importNamespace)
        {
            if (imports.Contains(importNamespace))
                return;
            imports.Add(importNamespace);
            foreach (Assembly asm in references)
                DefineTypes(asm, importNamespace);
        }

        internal object Evaluate(string code)
        {
            JsValue value;
            try
            {
                value = jint.Evaluate(code);
            }
            catch (JavaScriptException ex) when (generateDebugInfo && ex.Location.Start.Line > 0 && !IsSyntaxError(ex.Error))
            {
                throw new Exception(ex.Message + " (line " + ex.Location.Start.Line + ", column " + (ex.Location.Start.Column + 1) + ")", ex);
            }
            MemberInfo[] members;
            if (methods.TryGetValue(value, out members))
                return new FunctionWrapper(members);
            if (value is TypeReference)
                return ((TypeReference)value).ReferenceType;
            return value.ToObject();
        }

        /// <summary>
        /// A syntax error's message already names its line and column.
        /// </summary>
        private static bool IsSyntaxError(JsValue error)
        {
            return error.IsObject() && error.AsObject().Get("name").ToString() == "SyntaxError";
        }

        private static Assembly LoadReference(string assemblyName)
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.FullName == assemblyName)
                    return asm;
            }
            return Assembly.Load(assemblyName);
        }

        /// <summary>
        /// Each public top-level type of the namespace in the assembly becomes a global by its short
        /// name, unless a global of that name is already there.
        /// </summary>
        private void DefineTypes(Assembly asm, string importNamespace)
        {
            List<Type> types;
            if (!NamespacesOf(asm).TryGetValue(importNamespace, out types))
                return;
            foreach (Type type in types)
            {
                if (!jint.Global.HasOwnProperty(type.Name))
                    jint.Global.DefineOwnProperty(type.Name, new PropertyDescriptor(TypeReference.CreateTypeReference(jint, type), true, false, true));
            }
        }

        private static Dictionary<string, List<Type>> NamespacesOf(Assembly asm)
        {
            lock (typesByNamespace)
            {
                Dictionary<string, List<Type>> namespaces;
                if (typesByNamespace.TryGetValue(asm, out namespaces))
                    return namespaces;
                namespaces = new Dictionary<string, List<Type>>();
                Type[] exported;
                try
                {
                    exported = asm.IsDynamic ? new Type[0] : asm.GetExportedTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    exported = ex.Types;
                }
                foreach (Type type in exported)
                {
                    // Generic type names (with `) are no identifiers.
                    if (type == null || type.IsNested || type.Namespace == null || type.Name.IndexOf('`') >= 0)
                        continue;
                    if (!namespaces.ContainsKey(type.Namespace))
                        namespaces[type.Namespace] = new List<Type>();
                    namespaces[type.Namespace].Add(type);
                }
                typesByNamespace[asm] = namespaces;
                return namespaces;
            }
        }

        /// <summary>
        /// The engine's items: a reference item hands its assembly name to the engine.
        /// </summary>
        private class VsaItems : IVsaItems
        {
            private readonly VsaEngine engine;

            internal VsaItems(VsaEngine engine)
            {
                this.engine = engine;
            }

            public IVsaItem CreateItem(string name, VsaItemType itemType, VsaItemFlag itemFlag)
            {
                // The name, type and flags are ignored, and every item is a reference item. The
                // real engine also makes code and global items by type.
                return new VsaReferenceItem(engine);
            }
        }

        private class VsaReferenceItem : IVsaReferenceItem
        {
            private readonly VsaEngine engine;
            private string assemblyName;

            internal VsaReferenceItem(VsaEngine engine)
            {
                this.engine = engine;
            }

            public string AssemblyName
            {
                get { return assemblyName; }
                set
                {
                    assemblyName = value;
                    engine.AddReference(value);
                }
            }
        }
    }
}
