/*
 * Lists the AssemblyName of each .dll found under up to three cache roots. Roots that don't exist
 * are skipped, and so is any file whose path contains "NativeImages_". Files that aren't valid
 * assemblies are skipped too. Because the enumerator uses yield, the directories are only scanned
 * while the caller iterates.
 */
namespace BrideDex.Bridge.VisualStudio.Wrapper
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// The assemblies of the machine's global assembly cache (.NET Framework's under %WINDIR%: the 4.0 one and
    /// the 2.0-3.5 one without its native images; or Mono's gac).
    /// </summary>
    public class GlobalAssemblyCache : IEnumerable<AssemblyName>
    {
        public IEnumerator<AssemblyName> GetEnumerator()
        {
            var roots = new[]
            {
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Microsoft.NET", "assembly"),
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "assembly"),
                Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), "..", "gac")
            };
            // AllDirectories is needed because cache folders nest assemblies by name and version,
            // several levels below each root.
            foreach (var file in roots.Where(Directory.Exists).SelectMany(root => Directory.EnumerateFiles(root, "*.dll", SearchOption.AllDirectories))
                         .Where(file => !file.Contains("NativeImages_")))
            {
                AssemblyName name = null;
                try
                {
                    name = AssemblyName.GetAssemblyName(file);
                }
                catch (BadImageFormatException)
                {
                }
                if (name != null)
                {
                    yield return name;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }
}
