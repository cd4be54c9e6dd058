/*
 * Tests the maintenance screens: the Infrastructure tab switcher, the action type list, and the
 * set list with its nested row and button lists. Each test drives a form through the rendered
 * markup as a user would. It clicks a table row's Edit or Delete button, submits the form, and
 * then checks the table or reads the database back. ButtonListTests uses the two static helpers
 * through a static using.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using PrototyperMenuRCL.Components;
using Xunit;

namespace PrototyperMenuRCL.Tests;

// The tabbed form, action types, menu sets and their rows.
public class MaintenanceTests : MenuTestContext
{
    /// <summary>
    /// Clicks, in the first table row whose text contains rowText, the one button whose trimmed
    /// text equals button; Single throws if that row has none or several.
    /// </summary>
    internal static void ClickOn<T>(IRenderedComponent<T> cut, string rowText, string button) where T : IComponent =>
        cut.FindAll("tr").First(r => r.TextContent.Contains(rowText)).QuerySelectorAll("button").Single(b => b.TextContent.Trim() == button).Click();

    /// <summary>
    /// Matches by prefix, so extra text after the given words still counts, and the first match in
    /// document order wins.
    /// </summary>
    internal static void ClickButton<T>(IRenderedComponent<T> cut, string text) where T : IComponent =>
        cut.FindAll("button").First(b => b.TextContent.Trim().StartsWith(text)).Click();

    [Fact]
    public void InfrastructureSwitchesForms()
    {
        var cut = Render<Infrastructure>();
        Assert.Contains("Actions to take", cut.Markup);
        // The active tab carries btn-primary, and Actions is the one shown first.
        Assert.Equal("Actions", cut.Find(".btn-primary").TextContent);

        ClickButton(cut, "MenuSetList");
        Assert.Equal("MenuSetList", cut.Find(".btn-primary").TextContent);
        Assert.Contains("Developer menu", cut.Find("table").TextContent);
    }

    [Fact]
    public void ActionsAreAddedEditedAndDeleted()
    {
        var cut = Render<Actions>();
        ClickButton(cut, "Add new item");
        cut.Find("#actionID").Change("Link");
        cut.Find("#name").Change("A link");
        cut.Find("form").Submit();
        Assert.Contains("A link", cut.Find("table").TextContent);

        ClickOn(cut, "A link", "Edit");
        cut.Find("#name").Change("Another link");
        cut.Find("form").Submit();
        // Find looks up by primary key, which is the action's text ID.
        using (var db = Db()) Assert.Equal("Another link", db.ActionToTakes.Find("Link")!.Name);

        ClickOn(cut, "Another link", "Delete");
        cut.Find("form").Submit();
        using (var db = Db()) Assert.Null(db.ActionToTakes.Find("Link"));

        // An ID that is taken is refused with a message and the form stays.
        ClickButton(cut, "Add new item");
        // Page is a seeded action ID, so this add collides with an existing key.
        cut.Find("#actionID").Change("Page");
        cut.Find("#name").Change("Twice");
        cut.Find("form").Submit();
        // The heading stays "Adding" and an error fills the h2, showing that the form did not
        // close.
        Assert.Equal("Adding", cut.Find("h1").TextContent);
        Assert.NotEmpty(cut.Find("h2").TextContent);
    }

    [Fact]
    public void SetsAndRowsAreMaintainedAndOpenTheirChildren()
    {
        var cut = Render<MenuSetList>();
        ClickButton(cut, "Add new item");
        cut.Find("#name").Change("Test set");
        cut.Find("form").Submit();
        ClickOn(cut, "Test set", "Edit");
        cut.Find("#sequence").Change("99");
        cut.Find("form").Submit();
        using (var db = Db()) Assert.Equal(99, db.Sets.Single(s => s.Name == "Test set").Sequence);

        ClickOn(cut, "Test set", "Rows");
        // Rows replaces the set list with the row list of that set.
        Assert.Equal("Rows for Test set", cut.Find("h4").TextContent);
        ClickButton(cut, "Add new item");
        cut.Find("#name").Change("Top");
        cut.Find("#useNameAsHeading").Change(true);
        cut.Find("form").Submit();
        ClickOn(cut, "Top", "Edit");
        cut.Find("#position").Change("3");
        cut.Find("form").Submit();
        using (var db = Db()) Assert.Equal((3, true), db.Rows.Where(r => r.Name == "Top").Select(r => ValueTuple.Create(r.RowPosition, r.UseNameAsHeading)).Single());
        // A row saved with UseNameAsHeading shows its name as Menu's h2.
        Assert.Equal("Top", Render<Menu>(p => p.Add(c => c.Set, "Test set")).Find("h2").TextContent);

        ClickOn(cut, "Top", "Buttons");
        Assert.Equal("Menu Buttons for Top", cut.Find("h4").TextContent);
        ClickButton(cut, "Back to rows");
        ClickOn(cut, "Top", "Delete");
        cut.Find("form").Submit();
        // The table no longer lists the row once the delete form is submitted from the row list.
        Assert.DoesNotContain("Top", cut.Find("table").TextContent);
        ClickButton(cut, "Back to menu sets");

        ClickOn(cut, "Test set", "Delete");
        cut.Find("form").Submit();
        using (var db = Db()) Assert.False(db.Sets.Any(s => s.Name == "Test set"));
    }
}
