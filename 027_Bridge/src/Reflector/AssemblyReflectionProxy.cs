/*
 * Loads an assembly and flattens its contents into one Members list on an AssemblyDefinition,
 * where each ReflectionItem points to its parent: namespaces at the root, then types, nested
 * types, members and a Base Types node per type. LoadAssembly stores the optional filters and
 * context, loads the file, and then calls LoadNameSpace. LoadNameSpace walks namespaces and types
 * through LoadType and LoadMembers, and adds base types for top-level types last. Writes to
 * Members are made under the definition's MutexObject, and Reflect runs caller code against the
 * finished definition.
 */
using Kokomo.Mirror;
using BrideDex.Aura.Instruments.Extension;
using BrideDex.Bridge.VisualStudio.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using static System.IO.File;

namespace BrideDex.Bridge.VisualStudio.Reflector
{
    public class AssemblyReflectionProxy : MarshalByRefObject
    {
        public AssemblyDefinition AssemblyDefinition { get; set; }
        
        object context;
        Func<Type, object, bool> typeFilter;
        Func<MemberInfo, object, bool> memberFilter;

        /// <summary>
        /// Returning null gives this remoting object an unlimited lease, so it stays alive as long
        /// as its domain does.
        /// </summary>
        public override object InitializeLifetimeService()
            => default;

        /// <summary>
        /// Failures are not thrown. Any exception while loading or walking the assembly ends up as
        /// text in AssemblyDefinition.Error, which callers must check.
        /// </summary>
        public void LoadAssembly(string path, object assemblyContext = null,
            Func<Type, object, bool> typefilter = default,
            Func<MemberInfo, object, bool> memberfilter = default)
        {
            var directory = new System.IO.FileInfo(path).Directory;
            ResolveEventHandler resolveEventHandler =
                (s, e) => OnAssemblyResolve(e, directory);

            AppDomain.CurrentDomain.AssemblyResolve += resolveEventHandler;

            // Create a definition container
            AssemblyDefinition = new AssemblyDefinition
            {
                Path = path
            };

            try
            {
                context = assemblyContext;
                typeFilter = typefilter;
                memberFilter = memberfilter;

                // Load the assembly
                AssemblyDefinition.Assembly =
                    (System.IO.File.Exists(path))
                        ? Assembly.LoadFrom(path)
                        : Assembly.Load(path);

                // Load and render namespaces
                LoadNameSpace(AssemblyDefinition);
            }
            catch (Exception exc)
            {
                AssemblyDefinition.Error = exc.FlatString();
            }
            finally
            {
                // The handler is removed even on failure, so later loads in this domain do not
                // keep resolving against this directory.
                AppDomain.CurrentDomain.AssemblyResolve -= resolveEventHandler;
            }
        }

        /// <summary>
        /// Runs the given function against the built definition with the caller's context object
        /// and returns its result. It takes no lock itself.
        /// </summary>
        public TResult Reflect<TResult>(object methodContext, Func<AssemblyDefinition, object, TResult> func)
            => (func.Invoke(this.AssemblyDefinition, methodContext));

        /// <summary>
        /// Resolves a dependency in three steps: first a reflection-only assembly whose full name
        /// matches without regard to case, then a same-named dll beside the main file, then the
        /// requested name used as a path. Any load failure returns null, so the runtime treats the
        /// assembly as unresolved.
        /// </summary>
        static Assembly OnAssemblyResolve(ResolveEventArgs args, System.IO.FileSystemInfo directory)
        {
            // Check whether the assembly is already loaded in the ReflectionOnlyLoad context
            var child = AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies().FirstOrDefault(asm => string.Equals(asm.FullName, args.Name, StringComparison.OrdinalIgnoreCase));
            if (child != null)
                return child; // Return assembly if loaded, performance gain
            var childName = new AssemblyName(args.Name);
            // For a request named Foo.Bar, with any version or culture, this looks for Foo.Bar.dll
            // in the loaded file's directory.
            var fileName = System.IO.Path.Combine(directory.FullName, childName.Name + ".dll");  // Specify the target path manually
            try
            {
                return Exists(fileName) ? Assembly.LoadFrom(fileName) : Assembly.LoadFrom(args.Name);
            }
            catch (Exception)
            {
                return null;
            }
        }

        static bool HasCompilerGeneratedAttribute(MemberInfo memberInfo)
            => memberInfo.IsDefined(typeof(CompilerGeneratedAttribute), false);

        /// <summary>
        /// The type set is fixed up front by the filter. Namespaces are then added in sorted order,
        /// each followed by its types sorted by name, so parents come before children in Members.
        /// </summary>
        private void LoadNameSpace(AssemblyDefinition assemblyDefinition)
        {
            // Without a type filter, nested types are skipped here because LoadMembers reaches
            // them through their declaring type. With a filter, the filter alone decides, so any
            // nested type it accepts appears both under its namespace and under its declaring
            // type.
            IEnumerable<Type> types = (typeFilter is null)
                ? assemblyDefinition.Assembly.GetTypes().Where(a => a.IsNested == false && !HasCompilerGeneratedAttribute(a)).ToList()
                : assemblyDefinition.Assembly.GetTypes().Where(a => typeFilter(a, context)).ToList();

            foreach (var ns in types.Select(type => type.Namespace).Distinct().OrderBy(a => a).ToList())
            {
                var namespaceItem = new ReflectionItem
                {
                    Name = ns ?? string.Empty,
                    Type = ReflectionType.Namespace,
                    FullName = ns ?? string.Empty,
                    AssemblyDefinition = assemblyDefinition,
                };
                namespaceItem.Image = namespaceItem.GetImage();
                lock (assemblyDefinition.MutexObject)
                {
                    assemblyDefinition.Members.Add(namespaceItem);
                }

                foreach (var type in types.Where(a => a.Namespace == ns).OrderBy(a => a.Name).ToList())
                {
                    LoadType(type, namespaceItem);
                }
            }

            List<ReflectionItem> typeItems;
            lock (assemblyDefinition.MutexObject)
            {
                // The root items are the namespaces, so typeItems holds only the types placed
                // directly under a namespace; nested types and members are left out.
                var namespaceItems = new List<ReflectionItem>(AssemblyDefinition.Members.Where(a => a.Parent == default));
                typeItems = assemblyDefinition.Members.Where(a => a.Parent is not null && namespaceItems.Any(b => a.Parent.Id == b.Id)).ToList();
            }

            // Base types are handled only after every type is loaded, so LoadBaseType can find an
            // existing item to clone instead of loading the type again.
            typeItems.ForEach(LoadBaseTypes);
        }

        /// <summary>
        /// Adds a Base Types node under a type, holding its base class and the interfaces it adds
        /// beyond those of the base class. A type with neither, such as an interface with no parent
        /// interfaces, gets no node.
        /// </summary>
        void LoadBaseTypes(ReflectionItem item)
        {
            var interfaces = item.Class.GetInterfaces();
            var baseType = item.Class.BaseType;

            if (interfaces.Length == 0 && baseType is null)
                return;

            var baseTypesNode = new ReflectionItem
            {
                Name = "Base Types"
            };
            baseTypesNode.FullName = baseTypesNode.Name;
            baseTypesNode.Parent = item;
            baseTypesNode.Image = "basetype";
            baseTypesNode.AssemblyDefinition = item.AssemblyDefinition;
            lock (AssemblyDefinition.MutexObject)
            {
                // The node is inserted before the type's first existing child, so it comes first
                // when children are read in list order. A type with no children gets the node
                // appended.
                var index = AssemblyDefinition.Members.FirstOrDefault(a => a.Parent is not null && a.Parent.Id == item.Id);
                if (index is not null)
                {
                    var position = item.AssemblyDefinition.Members.IndexOf(index);
                    AssemblyDefinition.Members.Insert(position, baseTypesNode);
                }
                else
                    AssemblyDefinition.Members.Add(baseTypesNode);
            }

            if (!(baseType is null))
                if (typeFilter is null || typeFilter(baseType, context))
                    LoadBaseType(baseType, baseTypesNode);


            // Interfaces inherited through the base class are dropped: for class B : A, IX where A
            // : IY, B's interfaces IX and IY become just IX. With a filter, only the base-class
            // interfaces the filter accepts are dropped.
            if (!(baseType is null))
                interfaces = (typeFilter is null)
                    ? interfaces.Except(baseType.GetInterfaces()).ToArray()
                    : interfaces.Except(baseType.GetInterfaces().Where(a => typeFilter(a, context))).ToArray();

            foreach (var type in interfaces)
                LoadBaseType(type, baseTypesNode);
        }

        /// <summary>
        /// If the type already has an uncloned item in Members, a clone placed under the Base Types
        /// node is added and the walk stops there. Otherwise the type is loaded fresh with its
        /// members and its own base types are walked in turn, which builds the chain up to a type
        /// with no base class or interfaces.
        /// </summary>
        private void LoadBaseType(Type type, ReflectionItem parent)
        {
            ReflectionItem item;
            lock (AssemblyDefinition.MutexObject)
            {
                item = parent.AssemblyDefinition.Members.FirstOrDefault(a => a.Class == type && a.Cloned == false);
            }

            if (item is not null)
            {
                var baseTypeItem = item.Clone(parent);
                lock (AssemblyDefinition.MutexObject)
                {
                    AssemblyDefinition.Members.Add(baseTypeItem);
                }
                return;
            }

            var baseTypeMember = LoadType(type, parent);
            LoadBaseTypes(baseTypeMember);
        }

        /// <summary>
        /// Adds the type's item to Members before its members, so parents precede children, then
        /// fills in its nested types and members.
        /// </summary>
        ReflectionItem LoadType(Type type, ReflectionItem parent)
        {
            var typeItem = new ReflectionItem
            {
                Name = type.Name,
                FullName = type.FullName,
                Type = ReflectionType.TypeInfo,
                Class = type,
                Parent = parent,
                AssemblyDefinition = parent.AssemblyDefinition
            };
            typeItem.Image = typeItem.GetImage(type);
            
            lock (parent.AssemblyDefinition.MutexObject)
            {
                parent.AssemblyDefinition.Members.Add(typeItem);
            }

            LoadMembers(typeItem);
            return typeItem;
        }

        void LoadMembers(ReflectionItem item)
        {
            foreach (var type in item.Class.GetNestedTypes(BindingFlags.NonPublic | BindingFlags.Public).Where(a => !HasCompilerGeneratedAttribute(a))) // all nested types
                LoadType(type, item);

            // Without a member filter, only members declared on this type are taken, of any
            // visibility, static or instance, minus nested types (already handled), events and
            // compiler-generated members. With a filter, the candidates are the public members
            // that GetMembers returns by default, inherited ones included.
            var members = (memberFilter is null)
                            ? item.Class.GetMembers(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                                .Where(a => a.MemberType != MemberTypes.NestedType && a.MemberType != MemberTypes.Event && !HasCompilerGeneratedAttribute(a))
                            : item.Class.GetMembers().Where(a => memberFilter(a, context));

            foreach (var memberInfo in members)
            {
                // The ReflectionType is found by the MemberTypes name, such as Method or Property.
                // A name missing from ReflectionType makes Enum.Parse throw, which ends the whole
                // load and lands in AssemblyDefinition.Error.
                var memberItem = new ReflectionItem
                {
                    Name = memberInfo.Name,
                    FullName = memberInfo.ToString(),
                    Type = (ReflectionType)Enum.Parse(typeof(ReflectionType), memberInfo.MemberType.ToString()),
                    MemberInfo = memberInfo,
                    Parent = item,
                    AssemblyDefinition = item.AssemblyDefinition
                };
                memberItem.Image = memberItem.GetImage(memberInfo);

                lock (AssemblyDefinition.MutexObject)
                {
                    item.AssemblyDefinition.Members.Add(memberItem);
                }
            }
        }
    }
}
