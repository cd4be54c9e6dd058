/*
 * On first render, this component optionally drops the database, applies migrations, and seeds
 * action types plus four menu sets with their rows and buttons when the Sets table is empty.
 * Progress and failures are shown through two headings: Message holds the status or the exception
 * text, and Message2 is set only when every step finishes. Seeding runs in order. Action types
 * come first, then sets, rows and buttons through the Utilities helper, where each returned id
 * feeds the next call. The render also embeds InitialiseThemeRCL with messages suppressed, so
 * theme setup runs from the same page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.EntityFrameworkCore;
using PrototyperMenuRCL.Data;
using PrototyperMenuRCL.Models;
using PrototyperThemeRCL.Components;

namespace PrototyperMenuRCL.Components
{
    public class InitialiseMenuRCL : ComponentBase
    {
        [Inject]
        private MenuDbContext _context { get; set; } = default!;

        /// <summary>
        /// This is a string, not a bool. Any value other than "false", compared case-insensitively,
        /// drops the database.
        /// </summary>
        [Parameter]
        public string DeleteDataBase { get; set; } = "false";

        public string Message { get; set; } = "";

        public string Message2 { get; set; } = "";

        protected override async Task OnInitializedAsync()
        {
            // For example, "False" keeps the database, while "true" or "1" deletes it before
            // migrating.
            if (DeleteDataBase.ToLower() != "false")
            {
                _context.Database.EnsureDeleted();
            }

            Message = "Migrating entities to database and seeding data for menus and themes";

            // Migrate recreates the database after EnsureDeleted and applies pending migrations.
            // It must run before the Sets query.
            _context.Database.Migrate();

            try
            {
                // This throws an exception if there's no table for the entity
                List<Set> lookUps = _context.Sets.ToList();
                // Seeding only happens when no Set row exists. Any existing set skips both
                // seeders, so running the component again adds nothing.
                if (lookUps.Count == 0)
                {
                    // SeedAction's result is not checked here, and it always returns true.
                    SeedAction();
                    // SeedMenuSet has already put its error text in Message.
                    if (!SeedMenuSet()) return;
                }
            }
            catch (Exception ex)
            {
                // The error text replaces Message, and completion is not reported.
                Message = ex.Message;
                return;
            }

            Message2 = "Complete!  You can now remove the reference to 'InitialiseMenuRCL'";
        }

        public bool SeedAction()
        {
            var Actions = _context.ActionToTakes.ToList();

            if (Actions.Count == 0)
            {
                // These IDs are the strings that Menu.OnSubmitMenu switches on for "Page", "Comp"
                // and "Menu". "WWW" and "Blank" have no case there.
                _context.ActionToTakes.Add(new ActionToTake { ID = "Page", Name = "Razor page in startup project", Sequence = 10 });
                _context.ActionToTakes.Add(new ActionToTake { ID = "Comp", Name = "Component in any project", Sequence = 20 });
                _context.ActionToTakes.Add(new ActionToTake { ID = "Menu", Name = "Menu", Sequence = 30 });
                _context.ActionToTakes.Add(new ActionToTake { ID = "WWW", Name = "WWW page", Sequence = 40 });
                _context.ActionToTakes.Add(new ActionToTake { ID = "Blank", Name = "Blank", Sequence = 50 });
                _context.SaveChanges();
            }

            return true;
        }
        
        public bool SeedMenuSet()
        {
            try
            {
                int SetRowID;

                Classes.Utilities Utilities = new Classes.Utilities();

                // Make sure the sets are available
                int MainMenu = Utilities.GetOrCreateSet("Main menu", 5, 10);
                // Each set's returned int is passed to GetOrCreateRow below as that row's parent.
                int UserMenu = Utilities.GetOrCreateSet("User menu", 5, 20);
                int AdminMenu = Utilities.GetOrCreateSet("Admin menu", 5, 30);
                int DevMenu = Utilities.GetOrCreateSet("Developer menu", 5, 30);

                // Menu set 1
                SetRowID = Utilities.GetOrCreateRow(MainMenu, 1, "Common items");
                // The third string argument of each "Menu" button matches a set name created
                // above, such as "User menu".
                Utilities.GetOrCreateButton(SetRowID, 1, "User menu", "Menu", "User menu", "", "Typical functions for users", "People/User.png");
                Utilities.GetOrCreateButton(SetRowID, 2, "Admin menu", "Menu", "Admin menu", "", "For people who look after master data", "People/Administrator.png");
                Utilities.GetOrCreateButton(SetRowID, 3, "Developer menu", "Menu", "Developer menu", "", "For people involved in design and development", "People/Developer.png");

                // Menu set 2
                SetRowID = Utilities.GetOrCreateRow(UserMenu, 1, "Common items");
                Utilities.GetOrCreateButton(SetRowID, 1, "User Actions", "Menu", "Dummy user actions", "", "Dummy, at the moment", "People/UserActions.png");
                Utilities.GetOrCreateButton(SetRowID, 2, "My profile", "Menu", "Dummy profile", "", "Dummy, as well", "People/Profile.png");

                // Menu set 3
                SetRowID = Utilities.GetOrCreateRow(AdminMenu, 1, "Common items");
                Utilities.GetOrCreateButton(SetRowID, 1, "Dummy admin 1", "Menu", "User menu", "", "Sort of thing a user would do", "People/UserActions.png");
                Utilities.GetOrCreateButton(SetRowID, 2, "Dummy admin 2", "Menu", "Admin menu", "", "Something else for a user", "People/Profile.png");

                // Menu set 4
                SetRowID = Utilities.GetOrCreateRow(DevMenu, 1, "Common items");
                // "Comp" buttons carry a .razor file path written with backslashes.
                Utilities.GetOrCreateButton(SetRowID, 1, "Build menus", "Comp", "Menu set list", "PrototyperMenuRCL\\Components\\MenuSetList.razor", "Maintain menus within their sets", "Concepts/Menu.png");
                Utilities.GetOrCreateButton(SetRowID, 2, "Themes", "Comp", "Theme set list", "PrototyperThemeRCL\\Components\\ThemeSetList.razor", "Maintain themes within their sets", "Concepts/Theme.png");
                
                return true;
            }
            catch (Exception ex)
            {
                // The exception text replaces Message. Returning false makes OnInitializedAsync
                // stop before Message2 is set.
                Message = ex.Message;
                return false;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "h1");
            builder.AddContent(1, Message);
            builder.CloseElement();
            builder.AddMarkupContent(2, "\r\n");
            builder.OpenElement(3, "h1");
            builder.AddContent(4, Message2);
            builder.CloseElement();
            builder.AddMarkupContent(5, "\r\n");
            // The theme initialiser renders as a child with SuppressMessages set, so only this
            // component's headings report status.
            builder.OpenComponent<InitialiseThemeRCL>(6);
            builder.AddAttribute(7, "SuppressMessages", true);
            builder.CloseComponent();
        }
    }
}
