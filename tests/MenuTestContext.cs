using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using PrototyperMenuRCL.Components;
using PrototyperMenuRCL.Data;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PrototyperMenuRCL.Tests;

/// <summary>
/// Renders components as the host does (MenuDbContext and MudBlazor's services), each test on its
/// own SQLite file, seeded by InitialiseMenuRCL.
/// </summary>
public abstract class MenuTestContext : BunitContext
{
    private readonly string dbFile = Path.Combine(Path.GetTempPath(), $"menu-test-{Guid.NewGuid()}.db");

    protected MenuTestContext()
    {
        MenuDbContext.ConnectionString = $"Data Source={dbFile};Pooling=False";
        AddHostServices(this);
        Initialise("false");
    }

    private static void AddHostServices(BunitContext context)
    {
        context.Services.AddDbContext<MenuDbContext>();
        context.Services.AddMudServices();
        context.JSInterop.Mode = JSRuntimeMode.Loose;
    }

    /// <summary>
    /// Opens the setup page as a new page load does, with a context of its own.
    /// </summary>
    protected static string Initialise(string deleteDataBase)
    {
        using var page = new BunitContext();
        AddHostServices(page);
        return page.Render<InitialiseMenuRCL>(p => p.Add(c => c.DeleteDataBase, deleteDataBase)).Markup;
    }

    protected static MenuDbContext Db() => new MenuDbContext();

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        File.Delete(dbFile);
    }
}
