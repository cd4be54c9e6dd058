/*
 * Tests the ButtonList form for the single row of the seeded main menu. It covers adding, editing
 * and deleting a button, the checks that refuse bad input, and picking a file as a page
 * destination. Each test starts on a freshly seeded database. Results are checked in a newly
 * rendered Menu or by reading records back through a new context.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using PrototyperMenuRCL.Components;
using Xunit;
using static PrototyperMenuRCL.Tests.MaintenanceTests;

namespace PrototyperMenuRCL.Tests;

// The buttons of a row, and what Menu then shows.
public class ButtonListTests : MenuTestContext
{
    private IRenderedComponent<ButtonList> RenderMainRow()
    {
        int row;
        // Single also asserts that the Main menu set has exactly one row; the context is disposed
        // before rendering.
        using (var db = Db()) row = db.Rows.Single(r => r.Set.Name == "Main menu").ID;
        return Render<ButtonList>(p => p.Add(c => c.ParentID, row).Add(c => c.ParentName, "Common items").Add(c => c.ParentType, "rows"));
    }

    [Fact]
    public void ButtonsAreAddedEditedAndDeletedAndShowInMenu()
    {
        var cut = RenderMainRow();
        ClickButton(cut, "Add new item");
        cut.Find("#name").Change("Settings");
        cut.Find("#position").Change("4");
        cut.Find("#rowTypeID").Change("Menu");
        cut.Find("#menuSetID").Change("Admin menu");
        // The bytes 1, 2, 3 encode in Base64 as AQID, which the src check below expects.
        cut.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(new byte[] { 1, 2, 3 }, "s.png", contentType: "image/png"));
        cut.Find("form").Submit();

        var menu = Render<Menu>();
        // Position 4 places the new button after the three seeded ones, so it is the last title
        // shown.
        Assert.Equal("Settings", menu.FindAll(".lantatroTitle").Last().TextContent);
        Assert.Equal("data:image/png;base64,AQID", menu.FindAll("button img").Last().GetAttribute("src"));
        menu.FindAll("button").Last().Click();
        // A Menu action navigates to SPA/Menu followed by a semicolon and the target set's name.
        Assert.Equal("http://localhost/SPA/Menu;Admin menu", Services.GetRequiredService<NavigationManager>().Uri);

        ClickOn(cut, "Settings", "Edit");
        cut.Find("#tooltip").Change("Change settings");
        cut.Find("#isHidden").Change(true);
        cut.Find("form").Submit();
        using (var db = Db())
        {
            var saved = db.Buttons.Single(b => b.Name == "Settings");
            Assert.Equal(("Change settings", true), (saved.ToolTip, saved.IsHidden));
            // Editing without a new upload keeps the image bytes saved earlier.
            Assert.Equal(new byte[] { 1, 2, 3 }, saved.Image);
        }

        // Editing another button keeps its own (empty) image.
        ClickOn(cut, "Admin menu", "Edit");
        cut.Find("form").Submit();
        using (var db = Db()) Assert.Null(db.Buttons.Single(b => b.Name == "Admin menu").Image);

        ClickOn(cut, "Settings", "Delete");
        cut.Find("form").Submit();
        // Delete opens a confirming form, and only its submit removes the record.
        using (var db = Db()) Assert.False(db.Buttons.Any(b => b.Name == "Settings"));
    }

    [Fact]
    public void FormRefusesEmptyTextAndLargeImages()
    {
        var cut = RenderMainRow();
        ClickButton(cut, "Add new item");
        // 512,001 bytes is one over the 512,000-byte limit the message reports.
        cut.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(new byte[512001], "big.png", contentType: "image/png"));
        Assert.Contains("Maximum file size of 512,000 bytes exceeded", cut.Find("h2").TextContent);

        cut.Find("form").Submit();
        Assert.Contains("The Name field is required.", cut.Find(".validation-errors").TextContent);
        using var db = Db();
        // Nine is the seeded button count, so neither the refused file nor the empty name added a
        // record.
        Assert.Equal(9, db.Buttons.Count());
    }

    [Fact]
    public void PickingAFileInTheTreeSetsTheDestination()
    {
        // The destination text begins with Host, which shows the tree is rooted at the parent of
        // the working directory, so the test builds that layout in a temporary folder.
        string top = Directory.CreateTempSubdirectory().FullName, home = Directory.GetCurrentDirectory();
        Directory.CreateDirectory(Path.Combine(top, "Host", "Pages"));
        File.WriteAllText(Path.Combine(top, "Host", "Pages", "Index.razor"), "");
        Directory.SetCurrentDirectory(Path.Combine(top, "Host"));
        try
        {
            var cut = RenderMainRow();
            ClickButton(cut, "Add new item");
            cut.Find("#rowTypeID").Change("Page");
            cut.FindAll(".mud-treeview-item-content").Single(i => i.TextContent.Contains("Index.razor")).Click();
            Assert.Contains("Destination is: Host/Pages/Index.razor", cut.Markup);
        }
        finally
        {
            // Restoring the working directory in finally keeps it correct for later tests even
            // when an assertion fails.
            Directory.SetCurrentDirectory(home);
            Directory.Delete(top, true);
        }
    }
}
