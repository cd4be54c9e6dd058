/*
 * Tests how Menu renders a set and where its buttons navigate, and how the host's SPA page turns
 * such an address back into a menu or a component. Click renders a menu, presses the button whose
 * title matches exactly, and returns the navigation manager's resulting URI. Every render in a
 * test shares that one navigation manager.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using PrototyperMenuRCL.Components;
using PrototyperMenuRCL.Models;
using PrototyperThemeRCL.Components;
using Xunit;

namespace PrototyperMenuRCL.Tests;

// Show a menu, press its buttons, and the host serves where they go.
public class MenuTests : MenuTestContext
{
    private string Click(string set, string title)
    {
        var cut = Render<Menu>(p => p.Add(c => c.Set, set));
        cut.FindAll("button").Single(b => b.TextContent.Trim() == title).Click();
        return Services.GetRequiredService<NavigationManager>().Uri;
    }

    [Fact]
    public void MainMenuShowsHeadingRowAndButtonsWithThemeCss()
    {
        // Menu appends the theme folder's Menus.css to its style element, as the EndsWith check
        // shows.
        File.WriteAllText(Path.Combine(InitialiseThemeRCL.ThemeFolder, "Menus.css"), ".lantatroTitle { color: red; }");
        var cut = Render<Menu>();

        Assert.Equal("Main menu", cut.Find("h1").TextContent);
        Assert.Equal("Common items", cut.Find("h2").TextContent);
        Assert.Equal(new[] { "User menu", "Admin menu", "Developer menu" }, cut.FindAll(".lantatroTitle").Select(t => t.TextContent));
        // A button with an ImagePath and no stored bytes uses the path as its src.
        Assert.Equal("People/User.png", cut.Find("button img").GetAttribute("src"));
        Assert.EndsWith(".lantatroTitle { color: red; }", cut.Find("style").TextContent);
        File.Delete(Path.Combine(InitialiseThemeRCL.ThemeFolder, "Menus.css"));
    }

    [Fact]
    public void SetWithoutRowsSaysSo()
    {
        Assert.Equal("No rows found in menu set", Render<Menu>(p => p.Add(c => c.Set, "Nothing")).Find("h1").TextContent);
    }

    [Fact]
    public void ButtonsGoToTheirAddresses()
    {
        Assert.Equal("http://localhost/SPA/Menu;User menu", Click("Main menu", "User menu"));
        // The seeded ActionPath PrototyperMenuRCL\Components\MenuSetList.razor becomes
        // PrototyperMenuRCL|Components|MenuSetList: separators turn into '|' and the extension is
        // dropped.
        Assert.Equal("http://localhost/SPA/Comp;PrototyperMenuRCL|Components|MenuSetList", Click("Developer menu", "Build menus"));

        using (var db = Db())
        {
            int row = db.Rows.First().ID;
            // For a Page action, Host\Pages\Index.razor with Parameter 7 becomes /Index/7: the
            // folders and extension are dropped and the parameter is appended.
            db.Buttons.Add(new MenuButton { RowID = row, Name = "Home", ActionToTakeID = "Page", ActionPath = "Host\\Pages\\Index.razor", Parameter = "7" });
            db.Buttons.Add(new MenuButton { RowID = row, Name = "Web", ActionToTakeID = "WWW", ActionPath = "Host\\Pages\\Other.razor" });
            db.SaveChanges();
        }
        Assert.Equal("http://localhost/Index/7", Click("Main menu", "Home"));
        // Pressing the WWW button leaves the address as the Home button set it, so the URI is
        // unchanged.
        Assert.Equal("http://localhost/Index/7", Click("Main menu", "Web"));
    }

    [Fact]
    public void HostServesMenuAndComponentAddresses()
    {
        // A Menu target shows that set's menu.
        Assert.Equal("User menu", Render<Host.Pages.SPA>(p => p.Add(c => c.Target, "Menu;User menu")).Find("h1").TextContent);
        Assert.Equal("Infrastructure", Render<Host.Pages.SPA>(p => p.Add(c => c.Target, "Comp;PrototyperMenuRCL|Components|Infrastructure")).Find("h3").TextContent);
        // Component paths are accepted with '/' as well as '|' between parts.
        Assert.Equal("Menu sets", Render<Host.Pages.SPA>(p => p.Add(c => c.Target, "Comp;PrototyperMenuRCL/Components/MenuSetList")).Find("h4").TextContent);
        // A component name that cannot be resolved yields a message naming it with '|' separators.
        Assert.Equal("No component found for PrototyperThemeRCL|Components|ThemeSetList",
            Render<Host.Pages.SPA>(p => p.Add(c => c.Target, "Comp;PrototyperThemeRCL|Components|ThemeSetList")).Find("p").TextContent);
    }
}
