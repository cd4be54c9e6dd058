/*
 * Starts the web host that renders the menu components interactively on the server, with the menu
 * database context and MudBlazor services registered.
 */
using MudBlazor.Services;
using PrototyperMenuRCL.Data;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddDbContext<MenuDbContext>();
builder.Services.AddMudServices();

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<Host.App>().AddInteractiveServerRenderMode();
app.Run();
