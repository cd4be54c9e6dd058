using Microsoft.EntityFrameworkCore;
using PrototyperMenuRCL.Models;

namespace PrototyperMenuRCL.Data
{
    /// <summary>
    /// The menu database. Contexts that DI creates and those made with new (Classes.Utilities) all
    /// read ConnectionString, so both reach the same database.
    /// </summary>
    public class MenuDbContext : DbContext
    {
        public static string ConnectionString { get; set; } = "Data Source=Menu.db";

        public DbSet<Set> Sets { get; set; } = null!;
        public DbSet<Row> Rows { get; set; } = null!;
        public DbSet<MenuButton> Buttons { get; set; } = null!;
        public DbSet<ActionToTake> ActionToTakes { get; set; } = null!;

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite(ConnectionString);
        }
    }
}
