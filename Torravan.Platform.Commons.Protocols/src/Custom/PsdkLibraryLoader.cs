/*
 * Resolves a type by name, and can require that the type come from an assembly file with a given
 * name. GetTypeByName tries the global resolver, then the named assembly, then the short name
 * after the last dot. At each step CheckDllName accepts a candidate only when its assembly file
 * matches.
 */
using System;
using System.IO;
using System.Reflection;
using Torravan.Configuration;

namespace Torravan.Platform.Commons.Protocols.Custom
{
    public static class PsdkLibraryLoader
    {
        #region Private types and methods

        /// <summary>
        /// A null or empty file name matches any type; otherwise the file name of the type's
        /// assembly must equal it, ignoring case.
        /// </summary>
        private static bool CheckDllName(Type type, string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return true;
            }
            if (Path.GetFileName(type.Assembly.Location).Equals(name, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            return false;
        }

        #endregion

        public static Type GetTypeByName(string name, string dllName)
        {
            try
            {
                Type type = TypeResolver.FindType(name);
                if (String.IsNullOrEmpty(dllName))
                {
                    return type;
                }
                if (type != null && CheckDllName(type, dllName))
                {
                    return type;
                }
                Assembly asm = AssemblyLoader.LoadAssembly(dllName);
                type = TypeResolver.FindType(name, asm);
                if (type != null && CheckDllName(type, dllName))
                {
                    return type;
                }
                if (!name.Contains("."))
                {
                    return null;
                }
                // For example "Ns.Sub.Widget" is retried as "Widget"; that name has no dot left,
                // so the recursive call ends after at most one more round.
                name = name.Substring(name.LastIndexOf(".", StringComparison.InvariantCultureIgnoreCase) + 1);
                if (String.IsNullOrEmpty(name))
                {
                    return null;
                }
                type = GetTypeByName(name, dllName);
                if (type != null && CheckDllName(type, dllName))
                {
                    return type;
                }
                return null;
            }
            catch (Exception)
            {
                // Any exception from the resolver or the assembly loader is swallowed, so a load
                // failure returns null just as a type that is not found does.
                ;
            }
            return null;
        }
    }
}
