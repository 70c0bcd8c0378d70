/*
 * Gives Entity Framework 6 contexts over the back office's SQLite file. GetEntityConnection
 * creates the file from the embedded Schema.sql when it is missing, under a lock so that two
 * threads cannot both create it, then returns an Entities context owning a new connection with
 * foreign keys on. Entities switches off EF's initializer, so EF never creates or changes the
 * schema, and SQLiteConfiguration registers the SQLite provider.
 */
using System.Configuration;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;
using System.Reflection;

using BrideDex.Aura.Instruments;

namespace EvviVio.Database
{
    /// <summary>
    /// Opens the back office database: the SQLite file named by the BackOfficeDatabase setting
    /// (default EvviVio.db beside the program), created from Schema.sql when it is new.
    /// </summary>
    public static class Connection
    {
        private static readonly object Lock = new object();

        /// <summary>
        /// A missing setting gives EvviVio.db; a relative name is placed under the current
        /// directory, while a rooted path replaces it, since Path.Combine keeps only a rooted
        /// second part.
        /// </summary>
        public static string DatabaseFile =>
            Path.Combine(Paths.CurrentDirectory, ConfigurationManager.AppSettings["BackOfficeDatabase"] ?? "EvviVio.db");

        public static Entities GetEntityConnection()
        {
            var file = DatabaseFile;
            lock (Lock)
            {
                if (!File.Exists(file))
                {
                    CreateDatabase(file);
                }
            }
            // Foreign Keys=True is set on each connection because SQLite leaves foreign key checks
            // off by default.
            return new Entities(new SQLiteConnection($"Data Source={file};Foreign Keys=True"));
        }

        private static void CreateDatabase(string file)
        {
            using (var connection = new SQLiteConnection($"Data Source={file}"))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = Paths.GetResource(Assembly.GetExecutingAssembly(), "EvviVio.Database.Schema.sql");
                command.ExecuteNonQuery();
            }
        }
    }

    [DbConfigurationType(typeof(SQLiteConfiguration))]
    public class Entities : DbContext
    {
        static Entities()
        {
            System.Data.Entity.Database.SetInitializer<Entities>(null);
        }

        public Entities(DbConnection connection)
            : base(connection, true)
        {
        }

        public virtual DbSet<USER> USERs { get; set; }

        public virtual DbSet<ACCESS> ACCESSes { get; set; }

        public virtual DbSet<MENU> MENUs { get; set; }

        public virtual DbSet<LICENSE> LICENSEs { get; set; }
    }

    public class SQLiteConfiguration : DbConfiguration
    {
        public SQLiteConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            SetProviderFactoryResolver(new FactoryResolver());
        }

        private class FactoryResolver : IDbProviderFactoryResolver
        {
            /// <summary>
            /// SQLite connections resolve to SQLiteFactory directly; any other connection falls
            /// back to the DbProviderFactories lookup.
            /// </summary>
            public DbProviderFactory ResolveProviderFactory(DbConnection connection) =>
                connection is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(connection);
        }
    }
}
