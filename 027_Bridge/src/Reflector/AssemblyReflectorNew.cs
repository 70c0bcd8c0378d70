using BrideDex.Aura.Instruments.Extension;
using BrideDex.Bridge.VisualStudio.Model;
using System;
using System.Collections.Generic;
using System.Linq;

using static BrideDex.Aura.Cache.State;
using static BrideDex.Bridge.VisualStudio.Bridge.KeywordsCache;

using AM = BrideDex.Bridge.VisualStudio.Reflector.AssemblyManager;

namespace BrideDex.Bridge.VisualStudio.Reflector
{
    static class AssemblyReflectorNew
    {
        /// <summary>
        /// No error text is read back after Load before the AM is cached, and the cache entry lasts
        /// SessionTimeOut minutes.
        /// </summary>
        internal static void OpenAssembly(string file)
        {
            // Create a container to host the classes loaded from the client assembly
            var container = new AM(file);
            container.Load(null, null);

            Add(file, container, TimeSpan.FromMinutes(Properties.Settings.Default.SessionTimeOut)); // Session timeout
        }

        internal static List<ReflectionDisplayItem> LoadChilds(string rootid, string id)
        {
            var container = Get(rootid);
            if (container is null)
                throw new Exception("Assembly removed from the cache. Reopen the assembly.");

            // An empty or whitespace id selects parentless items; any other id selects the items
            // whose parent has that Id. Members is read here without taking a lock.
            var childItems = (container as AM).Members

                    // Filter nodes for requested parent
                    .Where(a =>
                        (string.IsNullOrWhiteSpace(id) && a.Parent is null) ||
                        (!string.IsNullOrWhiteSpace(id) && a.Parent is not null && a.Parent.Id == id)
                        ).Select(a => a.DisplayItem())// Prepare child collection
                    .ToList();
            return childItems;
        }

        internal static List<object> Decompile(string rootid, string id)
        {
            var cached = Get(rootid);
            if (cached is null)
                throw new Exception("Assembly removed from the cache. Reopen the assembly.");

            var container = cached as AM;

            if (rootid == id) // root reference
                throw new Exception("Assembly can't be decompiled");

            var result = new MemberSource();
            try
            {
                var item = container.Members.FirstOrDefault(a => a.Id == id);
                if (item is null)
                    result.Error = string.Format("Unable to decompile the selected item.");
                else
                {
                    if (item.Type == ReflectionType.Namespace)
                        result.Error = "Unable to decompile the selected item.";
                    else
                    {
                        var memberInfo = item.Class ?? item.MemberInfo;

                        var decompiler = new Kokomo.PeInspector.Decompiler();
                        result.Source = decompiler.Decompile(memberInfo);
                        result.Member = item.DisplayItem();
                    }

                }
            }
            catch (Exception exc)
            {
                result.Error = exc.FlatString();
            }

            if (!string.IsNullOrWhiteSpace(result.Error))
                throw new Exception(result.Error);

            // The caller relies on positions: source, keywords, comments, then the file name.
            var response = new List<object>();

            var keywords = GetKeywords(".cs");
            var comments = GetComments(".cs");

            response.Add(result.Source);
            response.Add(keywords);
            response.Add(comments);
            response.Add(result.Member.Name + ".cs");
            return response;
        }

        /// <summary>
        /// Uses the same test as in AssemblyReflector: true only for methods that are both
        /// special-name and hide-by-signature.
        /// </summary>
        static bool IsGetSetMethod(System.Reflection.MemberInfo memberInfo)
        {
            var flag = false;
            if (memberInfo.MemberType == System.Reflection.MemberTypes.Method)
            {
                var methodInfo = (System.Reflection.MethodInfo)memberInfo;
                if (methodInfo is not null && methodInfo.IsSpecialName &&
                    ((methodInfo.Attributes & System.Reflection.MethodAttributes.HideBySig) > 0))
                    flag = true;

            }
            return flag;
        }
    }
}
