using System;
using System.Runtime.InteropServices;

namespace DbViewer.Javascript
{
    /// <summary>
    /// The script functions gacinst and gacdelete: install into and remove from the global
    /// assembly cache through fusion.dll's IAssemblyCache.
    /// </summary>
    internal static class FusionInstall
    {
        [DllImport("fusion.dll")]
        private static extern int CreateAssemblyCache(out IAssemblyCache ppAsmCache, int reserved);

        public static void AddAssemblyToCache(string file)
        {
            IAssemblyCache cache = GetAssemblyCache();
            // A failing HRESULT becomes an exception; a success code, even a nonzero one, returns
            // normally.
            Marshal.ThrowExceptionForHR(cache.InstallAssembly(0, file, IntPtr.Zero));
        }

        public static void RemoveAssemblyFromCache(string name)
        {
            IAssemblyCache cache = GetAssemblyCache();
            uint disposition;
            Marshal.ThrowExceptionForHR(cache.UninstallAssembly(0, name, IntPtr.Zero, out disposition));
        }

        /// <summary>
        /// A new cache object is made on every call, and none is kept between calls.
        /// </summary>
        private static IAssemblyCache GetAssemblyCache()
        {
            IAssemblyCache cache;
            // On a failing HRESULT this throws before the out value is returned.
            Marshal.ThrowExceptionForHR(CreateAssemblyCache(out cache, 0));
            return cache;
        }
    }
}
