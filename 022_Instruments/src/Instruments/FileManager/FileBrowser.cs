using System;
using System.Data;
using System.IO;
using System.Linq;

namespace BrideDex.Aura.Instruments.FileManager
{
    public class FileBrowser
    {
        public static string CreateDirectory(string parent,string directory)
        {
            var destinyPath = Path.Combine(parent,directory);
            if (Directory.Exists(destinyPath))
            {
                throw new Exception("Directory already exists");
            }
            Directory.CreateDirectory(destinyPath);
            return "Directory Created Successfully";
        }

        public static DataTable GetDirectoryContents(string directory, string searchPattern)
        {
            // A blank directory means the top level, which lists logical drives instead of a
            // folder's contents.
            if (string.IsNullOrWhiteSpace(directory)) return GetDrives();

            var table = CreateDatatable();
            var directoryInfo = new DirectoryInfo(directory);

            foreach (var item in directoryInfo.GetDirectories())
            {
                if ((item.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden) continue;
                // Each row holds Name, Path and Type in the column order set by CreateDatatable.
                // Hidden folders are skipped.
                table.Rows.Add(new []
                {
                    item.Name,
                    item.FullName,
                    "Folder"
                });
            }

            // A blank pattern lists all files. Hidden files are dropped in both cases.
            var files = (string.IsNullOrWhiteSpace(searchPattern)
                ? directoryInfo.GetFiles()
                : directoryInfo.GetFiles(searchPattern)).Where(file => (file.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden);
            
            foreach (var item in files)
            {
                table.Rows.Add(new[]
                {
                    item.Name,
                    item.FullName,
                    "File"
                });
            }


            // Marks every row Unchanged, so callers see no pending additions.
            table.AcceptChanges();
            return table;

        }

        /// <summary>
        /// Any non-blank isFile selects a file. A blank or null value selects a directory, which is
        /// deleted with all its contents.
        /// </summary>
        public static string Delete(string name, string isFile)
        {
            var isDirectory = string.IsNullOrWhiteSpace(isFile);
            if (isDirectory)
            {
                if (!Directory.Exists(name)) throw new Exception("Directory not exists.");
                Directory.Delete(name,true);
            }
            else
            {
                if (!File.Exists(name)) throw new Exception("File not exists.");
                File.Delete(name);
            }

            return $"{(isDirectory ? "Directory" : "File")} deleted successfully.";
        }

        public static string Rename(string name,string newName, string isFile)
        {
            var isDirectory = string.IsNullOrWhiteSpace(isFile);
            if (isDirectory)
            {
                var dirInfo = new DirectoryInfo(name);
                // A newName that does not start with the parent path (compared ignoring case) is
                // taken as relative to the parent: renaming C:\a\b to "c" moves it to C:\a\c.
                if (dirInfo.Parent != null && !newName.StartsWith(dirInfo.Parent.FullName,StringComparison.OrdinalIgnoreCase))
                {
                    newName = Path.Combine(dirInfo.Parent.FullName, newName);
                }
                dirInfo.MoveTo(newName);
            }
            else
            {
                var fileInfo = new FileInfo(name);
                // Same rule as for directories, based on the file's own folder.
                if (fileInfo.DirectoryName != null && (!newName.StartsWith(fileInfo.DirectoryName, StringComparison.OrdinalIgnoreCase) && fileInfo.DirectoryName != null))
                {
                    newName = Path.Combine(fileInfo.DirectoryName, newName);
                }
                fileInfo.MoveTo(newName);
            }
            return $"{(isDirectory ? "Directory" : "File")} renamed successfully.";
        }

        private static DataTable GetDrives()
        {
            var drives = Directory.GetLogicalDrives();

            var table = CreateDatatable();


            foreach (var item in drives)
            {
                table.Rows.Add(new[]
                {
                    item,
                    item,
                    "Drive"
                });
            }


            table.AcceptChanges();
            return table;
        }

        private static DataTable CreateDatatable()
        {
            var table = new DataTable("Content")
            {
                Columns =
                {
                    "Name",
                    "Path",
                    "Type"
                }
            };
            return table;
        }
    }
}
