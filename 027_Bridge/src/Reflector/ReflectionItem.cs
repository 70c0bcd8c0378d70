using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrideDex.Bridge.VisualStudio.Model;

namespace BrideDex.Bridge.VisualStudio.Reflector
{
    /// <summary>What a node of an assembly's tree is: a namespace, a type or one of System.Reflection's member types.</summary>
    public enum ReflectionType
    {
        Namespace,
        TypeInfo,
        Constructor,
        Event,
        Field,
        Method,
        Property,
        NestedType,
        Custom,
        All
    }

    /// <summary>A loaded assembly and the flat list of its tree's nodes.</summary>
    [Serializable]
    public class AssemblyDefinition
    {
        public string Path { get; set; }

        [NonSerialized]
        private Assembly assembly;

        public Assembly Assembly
        {
            get => assembly;
            set => assembly = value;
        }

        public string Error { get; set; }

        public List<ReflectionItem> Members { get; } = new List<ReflectionItem>();

        public object MutexObject { get; } = new object();
    }

    /// <summary>A node of an assembly's tree.</summary>
    public class ReflectionItem
    {
        public string Id { get; private set; } = Guid.NewGuid().ToString("N");
        public string Name { get; set; }
        public string FullName { get; set; }
        public ReflectionType Type { get; set; }
        public string Image { get; set; }
        public ReflectionItem Parent { get; set; }
        public Type Class { get; set; }
        public MemberInfo MemberInfo { get; set; }
        public bool Cloned { get; private set; }
        public AssemblyDefinition AssemblyDefinition { get; set; }

        /// <summary>The image key of a namespace.</summary>
        public string GetImage() => "namespace";

        /// <summary>The image key of a type: class, interface, struct, enum or delegate.</summary>
        public string GetImage(Type type)
        {
            if (type.IsInterface) return "interface";
            if (type.IsEnum) return "enum";
            if (type.IsValueType) return "struct";
            return typeof(Delegate).IsAssignableFrom(type) ? "delegate" : "class";
        }

        /// <summary>The image key of a member: its member type.</summary>
        public string GetImage(MemberInfo memberInfo) => memberInfo.MemberType.ToString().ToLowerInvariant();

        /// <summary>A copy of this type's node under another parent (a base type), with copies of its children.</summary>
        public ReflectionItem Clone(ReflectionItem parent)
        {
            var clone = (ReflectionItem)MemberwiseClone();
            clone.Id = Guid.NewGuid().ToString("N");
            clone.Parent = parent;
            clone.Cloned = true;
            return clone;
        }

        public ReflectionDisplayItem DisplayItem()
        {
            int childCount;
            lock (AssemblyDefinition.MutexObject)
            {
                childCount = AssemblyDefinition.Members.Count(a => a.Parent != null && a.Parent.Id == Id);
            }
            return new ReflectionDisplayItem
            {
                Id = Id,
                Name = Name,
                Type = Type.ToString(),
                FullName = FullName,
                Image = Image,
                ChildCount = Type == ReflectionType.Namespace || Class != null ? Math.Max(childCount, 1) : childCount
            };
        }
    }
}
