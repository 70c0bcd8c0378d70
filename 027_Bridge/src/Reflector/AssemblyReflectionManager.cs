using System;
using System.Collections.Generic;
using System.Reflection;

namespace BrideDex.Bridge.VisualStudio.Reflector
{
    /// <summary>
    /// Keeps the loaded assemblies by path, each with the proxy that reflects on it.
    /// </summary>
    public class AssemblyReflectionManager
    {
        private readonly Dictionary<string, AssemblyReflectionProxy> proxies = new Dictionary<string, AssemblyReflectionProxy>();

        /// <summary>Loads the assembly's tree (types and members the filters accept, all when null) under its path.</summary>
        public void LoadAssembly(string assemblyPath, string domainName, object context = null,
            Func<Type, object, bool> typeFilter = null, Func<MemberInfo, object, bool> memberFilter = null)
        {
            var proxy = new AssemblyReflectionProxy();
            proxy.LoadAssembly(assemblyPath, context, typeFilter, memberFilter);
            proxies[assemblyPath] = proxy;
        }

        public TResult Reflect<TResult>(string assemblyPath, object context, Func<AssemblyDefinition, object, TResult> func)
        {
            if (!proxies.TryGetValue(assemblyPath, out var proxy))
            {
                throw new Exception($"{assemblyPath} is not loaded.");
            }
            return proxy.Reflect(context, func);
        }

        public void UnloadDomain(string assemblyPath) => proxies.Remove(assemblyPath);
    }

    /// <summary>
    /// An assembly loaded into this application domain with its tree of namespaces, types and members.
    /// </summary>
    public class AssemblyManager
    {
        private readonly string path;
        private readonly AssemblyReflectionProxy proxy = new AssemblyReflectionProxy();

        public AssemblyManager(string path)
        {
            this.path = path;
        }

        public List<ReflectionItem> Members => proxy.AssemblyDefinition.Members;

        /// <summary>Loads the assembly's tree, keeping the types and members the filters accept (all when null).</summary>
        public void Load(Func<Type, object, bool> typeFilter, Func<MemberInfo, object, bool> memberFilter)
        {
            proxy.LoadAssembly(path, null, typeFilter, memberFilter);
            if (!string.IsNullOrWhiteSpace(proxy.AssemblyDefinition.Error))
            {
                throw new Exception(proxy.AssemblyDefinition.Error);
            }
        }
    }
}
