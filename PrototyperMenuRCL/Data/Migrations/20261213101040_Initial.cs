/*
 * Creates the four menu tables in SQLite. Action types are keyed by a text ID, while sets, rows
 * and buttons have autoincrement integer keys. Rows point to sets and buttons point to rows
 * through foreign keys with cascading deletes, and each of those key columns is indexed. Booleans
 * are stored in INTEGER columns because SQLite has no boolean type. Down drops all four tables
 * again.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace PrototyperMenuRCL.Data.Migrations
{
    /// <inheritdoc />
    public partial class Initial : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No foreign key joins this table to Buttons, so the database does not check a
            // button's ActionToTakeID against it.
            migrationBuilder.CreateTable(
                name: "ActionToTakes",
                columns: table => new
                {
                    ID = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Sequence = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // The text ID is the key, so two action types cannot share one, and saving a
                    // duplicate fails.
                    table.PrimaryKey("PK_ActionToTakes", x => x.ID);
                });

            // Tables are created parent first: Sets, then Rows, then Buttons.
            migrationBuilder.CreateTable(
                name: "Sets",
                columns: table => new
                {
                    ID = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    ButtonsPerRow = table.Column<int>(type: "INTEGER", nullable: false),
                    Sequence = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Sets", x => x.ID);
                });

            migrationBuilder.CreateTable(
                name: "Rows",
                columns: table => new
                {
                    ID = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SetID = table.Column<int>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    RowPosition = table.Column<int>(type: "INTEGER", nullable: false),
                    UseNameAsHeading = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Rows", x => x.ID);
                    // Deleting a set deletes its rows, and through the Buttons key below, their
                    // buttons as well.
                    table.ForeignKey(
                        name: "FK_Rows_Sets_SetID",
                        column: x => x.SetID,
                        principalTable: "Sets",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });

            // Image and ImagePath are the only nullable columns here, so a button can hold stored
            // bytes, a path, or neither.
            migrationBuilder.CreateTable(
                name: "Buttons",
                columns: table => new
                {
                    ID = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    RowID = table.Column<int>(type: "INTEGER", nullable: false),
                    Position = table.Column<int>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    ToolTip = table.Column<string>(type: "TEXT", nullable: false),
                    Image = table.Column<byte[]>(type: "BLOB", nullable: true),
                    MimeType = table.Column<string>(type: "TEXT", nullable: false),
                    ImagePath = table.Column<string>(type: "TEXT", nullable: true),
                    ActionToTakeID = table.Column<string>(type: "TEXT", nullable: false),
                    ActionDetail = table.Column<string>(type: "TEXT", nullable: false),
                    ActionPath = table.Column<string>(type: "TEXT", nullable: false),
                    Parameter = table.Column<string>(type: "TEXT", nullable: false),
                    IsHidden = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Buttons", x => x.ID);
                    // Deleting a row removes its buttons.
                    table.ForeignKey(
                        name: "FK_Buttons_Rows_RowID",
                        column: x => x.RowID,
                        principalTable: "Rows",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });

            // These indexes serve lookups of a row's buttons and a set's rows.
            migrationBuilder.CreateIndex(
                name: "IX_Buttons_RowID",
                table: "Buttons",
                column: "RowID");

            migrationBuilder.CreateIndex(
                name: "IX_Rows_SetID",
                table: "Rows",
                column: "SetID");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Buttons is dropped before Rows and Rows before Sets, so no table is dropped while
            // another still references it; ActionToTakes stands alone.
            migrationBuilder.DropTable(
                name: "ActionToTakes");

            migrationBuilder.DropTable(
                name: "Buttons");

            migrationBuilder.DropTable(
                name: "Rows");

            migrationBuilder.DropTable(
                name: "Sets");
        }
    }
}
