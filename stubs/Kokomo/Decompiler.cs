// Stand-in: Kokomo (the decompiler the reflector calls), which no registry here serves. It hands the
// work on to ICSharpCode.Decompiler: a type or member is decompiled to C# from its assembly's file.
using System;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using ICSharpCode.Decompiler;
using ICSharpCode.Decompiler.CSharp;

namespace Kokomo.Mirror
{
    public static class MemberLocator
    {
        /// <summary>The metadata handle of a type or member, in its module.</summary>
        public static EntityHandle Handle(MemberInfo member) => MetadataTokens.EntityHandle(member.MetadataToken);
    }
}

namespace Kokomo.PeInspector
{
    public class Decompiler
    {
        public string Decompile(MemberInfo member)
        {
            // The assembly's own file, beside its references (Location is its shadow copy)
            var assembly = member.Module.Assembly;
            var file = string.IsNullOrEmpty(assembly.Location) ? null : new Uri(assembly.CodeBase).LocalPath;
            if (string.IsNullOrEmpty(file))
            {
                throw new Exception($"{member.Name} has no assembly file to decompile.");
            }
            var decompiler = new CSharpDecompiler(file, new DecompilerSettings());
            return decompiler.DecompileAsString(Mirror.MemberLocator.Handle(member));
        }
    }
}
