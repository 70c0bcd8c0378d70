using BrideDex.Aura.Instruments.Extension;
using BrideDex.Bridge.VisualStudio.Model;
using System;
using System.Collections.Generic;
using System.Linq;

using static BrideDex.Aura.Cache.State;
using static BrideDex.Bridge.VisualStudio.Bridge.KeywordsCache;

namespace BrideDex.Bridge.VisualStudio.Reflector
{
    static class AssemblyReflector
    {
        /// <summary>
        /// Load errors come back as text inside the definition, so they are read out through
        /// Reflect and rethrown here. Only a load with no error text is cached, for SessionTimeOut
        /// minutes.
        /// </summary>
        internal static void OpenAssembly(string file)
        {
            // Create a container to host the classes loaded from the client assembly
            var container = new AssemblyReflectionManager();
            container.LoadAssembly(file, file);

            // Verify assembly loaded correctly
            var error = container.Reflect<string>(file, null,
                (definition, o) => (definition.Error));

            if (!string.IsNullOrWhiteSpace(error))
                throw new Exception(error);

            Add(file, container, TimeSpan.FromMinutes(Properties.Settings.Default.SessionTimeOut)); // Session timeout
        }

        /// <summary>
        /// An empty or whitespace id returns the parentless root nodes, which are the namespaces.
        /// Any other id returns the items whose parent has that Id, in their order in Members.
        /// </summary>
        internal static List<ReflectionDisplayItem> LoadChilds(string rootid, string id)
        {
            var container = Get(rootid);
            if (container is null)
                throw new Exception("Assembly removed from the cache. Reopen the assembly.");

            var childItems = (container as AssemblyReflectionManager).Reflect(
                rootid, id,
                (definition, o) =>
                {
                    // This is the same lock held while Members is filled, so a listing never sees
                    // the list part-way through a change.
                    lock (definition.MutexObject)
                    {
                        var itemId = (string)o;

                        var childs = definition.Members

                            // Filter nodes for requested parent
                            .Where(a =>
                                (string.IsNullOrWhiteSpace(itemId) && a.Parent is null) ||
                                (!string.IsNullOrWhiteSpace(itemId) && a.Parent is not null && a.Parent.Id == itemId)
                                ).Select(a => a.DisplayItem())// Prepare child collection
                            .ToList();
                        return childs;
                    }
                });

            return childItems;
        }

        internal static List<object> Decompile(string rootid, string id)
        {
            var container = Get(rootid);
            if (container is null)
                throw new Exception("Assembly removed from the cache. Reopen the assembly.");

            var manager = container as AssemblyReflectionManager;

            // The root id is the file path used as the cache key, so it names the whole assembly
            // rather than one item.
            if (rootid == id) // root reference
                throw new Exception("Assembly can't be decompiled");

            var result = manager.Reflect(
                rootid, id,
                (definition, o) =>
                {
                    var member = new MemberSource();
                    try
                    {

                        var itemId = (string)o;

                        ReflectionItem item;
                        lock (definition.MutexObject)
                        {
                            item = definition.Members.FirstOrDefault(a => a.Id == itemId);
                        }

                        if (item is null)
                            member.Error = string.Format("Unable to decompile the selected item.");
                        else
                        {
                            if (item.Type == ReflectionType.Namespace)
                                member.Error = "Unable to decompile the selected item.";
                            else
                            {
                                // Type items carry Class and member items carry MemberInfo, so
                                // this picks whichever one the item has.
                                var memberInfo = item.Class ?? item.MemberInfo;

                                var decompiler = new Kokomo.PeInspector.Decompiler();
                                member.Source = decompiler.Decompile(memberInfo);
                                member.Member = item.DisplayItem();
                            }

                        }
                    }
                    catch (Exception exc)
                    {
                        // Failures are caught inside the function and returned as Error text, then
                        // rethrown once Reflect returns.
                        member.Error = exc.FlatString();
                    }
                    return member;
                });

            if (!string.IsNullOrWhiteSpace(result.Error))
                throw new Exception(result.Error);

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
        /// Reports whether a member is a method marked both special-name and hide-by-signature, as
        /// compiled property accessors such as get_Name are. Ordinary methods are not special-name
        /// and give false.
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
