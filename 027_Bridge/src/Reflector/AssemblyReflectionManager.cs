using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace BrideDex.Bridge.VisualStudio.Reflector
{
    /// <summary>
    /// Loads assemblies into the application domains named by their callers, each assembly with the proxy that
    /// reflects on it there. Unloading a domain unloads its assemblies: a file loaded again is read as it is now.
    /// </summary>
    public class AssemblyReflectionManager
    {
        private readonly Dictionary<string, AppDomain> domains = new Dictionary<string, AppDomain>();
        private readonly Dictionary<string, KeyValuePair<string, AssemblyReflectionProxy>> proxies = new Dictionary<string, KeyValuePair<string, AssemblyReflectionProxy>>();

        /// <summary>Loads the assembly's tree (types and members the filters accept, all when null) into the named domain.</summary>
        public void LoadAssembly(string assemblyPath, string domainName, object context = null,
            Func<Type, object, bool> typeFilter = null, Func<MemberInfo, object, bool> memberFilter = null)
        {
            if (!domains.TryGetValue(domainName, out var domain))
            {
                domains[domainName] = domain = CreateDomain(domainName);
            }
            var proxy = (AssemblyReflectionProxy)domain.CreateInstanceFromAndUnwrap(typeof(AssemblyReflectionProxy).Assembly.Location, typeof(AssemblyReflectionProxy).FullName);
            proxy.LoadAssembly(assemblyPath, context, typeFilter, memberFilter);
            proxies[assemblyPath] = new KeyValuePair<string, AssemblyReflectionProxy>(domainName, proxy);
        }

        public TResult Reflect<TResult>(string assemblyPath, object context, Func<AssemblyDefinition, object, TResult> func)
        {
            if (!proxies.TryGetValue(assemblyPath, out var proxy))
            {
                throw new Exception($"{assemblyPath} is not loaded.");
            }
            return proxy.Value.Reflect(context, func);
        }

        public void UnloadDomain(string domainName)
        {
            if (domains.TryGetValue(domainName, out var domain))
            {
                foreach (var path in proxies.Where(p => p.Value.Key == domainName).Select(p => p.Key).ToList())
                {
                    proxies.Remove(path);
                }
                domains.Remove(domainName);
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// A domain based in this assembly's folder, where the proxy's assembly and its references are. It shadow-copies
        /// the files it loads, so a client's rebuild never rewrites a file the runtime has mapped.
        /// </summary>
        internal static AppDomain CreateDomain(string name) =>
            AppDomain.CreateDomain(name, null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(AssemblyReflectionProxy).Assembly.Location), ShadowCopyFiles = "true" });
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
