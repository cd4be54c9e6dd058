/*
 * Checks that setup seeds the database only once, starts afresh only when asked, and shows the
 * database error instead of completion when it fails. Also checks Utilities' get-or-create lookups
 * and SystemIO.StripLastPanel on three path shapes.
 */
using Bunit;
using Microsoft.EntityFrameworkCore;
using PrototyperMenuRCL.Classes;
using PrototyperMenuRCL.Models;
using Xunit;

namespace PrototyperMenuRCL.Tests;

// Setup and the rules underneath it.
public class SetupTests : MenuTestContext
{
    [Fact]
    public void NewDatabaseIsSeededOnce()
    {
        // The constructor has already run setup, so this second run must find the seed in place
        // and add nothing, as the counts below confirm.
        Assert.Contains("Complete!", Initialise("false"));

        using var db = Db();
        // Action types are listed in Sequence order.
        Assert.Equal(new[] { "Page", "Comp", "Menu", "WWW", "Blank" }, db.ActionToTakes.OrderBy(a => a.Sequence).Select(a => a.ID));
        Assert.Equal(new[] { "Admin menu", "Developer menu", "Main menu", "User menu" }, db.Sets.OrderBy(s => s.Name).Select(s => s.Name));
        Assert.Equal(4, db.Rows.Count(r => r.Name == "Common items"));
        Assert.Equal(9, db.Buttons.Count());
        // Developer menu sits third in its row.
        Assert.Equal(3, db.Buttons.Single(b => b.Name == "Developer menu").Position);
        var build = db.Buttons.Single(b => b.Name == "Build menus");
        Assert.Equal(("Comp", "Menu set list", "PrototyperMenuRCL\\Components\\MenuSetList.razor", "Concepts/Menu.png"),
            (build.ActionToTakeID, build.ActionDetail, build.ActionPath, build.ImagePath));
    }

    [Fact]
    public void DeleteDataBaseTrueStartsAfresh()
    {
        using (var db = Db())
        {
            db.Sets.Add(new Set { Name = "Extra" });
            db.SaveChanges();
        }
        // "False" with a capital letter still keeps the data: the four seeded sets plus Extra make
        // five.
        Initialise("False");
        using (var db = Db()) Assert.Equal(5, db.Sets.Count());

        // "true" deletes and reseeds, leaving only the four seeded sets.
        Initialise("true");
        using (var db = Db())
        {
            Assert.Equal(4, db.Sets.Count());
            Assert.DoesNotContain(db.Sets, s => s.Name == "Extra");
        }
    }

    [Theory]
    [InlineData("DROP TABLE Buttons; DROP TABLE Rows; DROP TABLE Sets;", "no such table: Sets")]
    [InlineData("DROP TABLE Buttons; DROP TABLE Rows; DELETE FROM Sets;", "no such table: Rows")]
    public void FailedSetupShowsTheErrorAndNotCompletion(string damage, string error)
    {
        // Setup reports the first missing table it touches: Sets when all three are dropped, Rows
        // when Sets is only emptied.
        using (var db = Db()) db.Database.ExecuteSqlRaw(damage);
        string page = Initialise("false");
        Assert.Contains(error, page);
        Assert.DoesNotContain("Complete!", page);
    }

    [Fact]
    public void GetOrCreateReturnsTheRecordThatExists()
    {
        // A new Utilities opens its own context on the same test database file.
        var utilities = new Utilities();
        int set = utilities.GetOrCreateSet("Main menu", 5, 10);
        int row = utilities.GetOrCreateRow(set, 1, "Common items");
        int button = utilities.GetOrCreateButton(row, 1, "User menu", "Menu", "User menu", "", "", "People/User.png");
        using var db = Db();
        Assert.Equal(db.Sets.Single(s => s.Name == "Main menu").ID, set);
        Assert.Equal(db.Rows.Single(r => r.SetID == set).ID, row);
        Assert.Equal(db.Buttons.Single(b => b.RowID == row && b.Name == "User menu").ID, button);
        // A name not yet present creates a set, which gets a different ID.
        Assert.NotEqual(set, utilities.GetOrCreateSet("New set", 5, 10));
    }

    [Theory]
    [InlineData(@"C:\src\Host", @"C:\src", "Host")]
    [InlineData("/src/Host/Pages/Index.razor", "/src/Host/Pages", "Index.razor")]
    [InlineData("Index.razor", "", "Index.razor")]
    public void StripLastPanelSplitsAtTheLastSeparator(string path, string start, string lastPanel)
    {
        // Both slash kinds count as separators; without one, LastIndexOfAny gives -1, so Start is
        // empty and LastPanel is the whole path.
        PathSplit split = SystemIO.StripLastPanel(path);
        Assert.Equal((path, start, lastPanel), (split.Path, split.Start, split.LastPanel));
    }
}
