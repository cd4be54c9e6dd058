/*
 * This component renders a named menu set as rows of image buttons read from MenuDbContext, and
 * navigates when a button is clicked. On init it loads the set's rows by RowPosition and its
 * buttons by Position, then the render loop groups the buttons under each row by RowID. A GetCSS
 * child fetches CSS for the "Menus" theme set and hands it back through CSSReturned. That callback
 * stores it in CSS, so later renders append it after the fixed styles. A click re-reads the button
 * by ID and chooses the navigation from its ActionToTakeID, always forcing a full page load.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.EntityFrameworkCore;
using PrototyperMenuRCL.Data;
using PrototyperMenuRCL.Models;
using PrototyperThemeRCL.Components;

namespace PrototyperMenuRCL.Components
{
    public class Menu : ComponentBase
    {
        /// <summary>
        /// These fixed button styles are written before the theme CSS in the same style element, so
        /// later theme rules of equal specificity override them.
        /// </summary>
        private const string MenuStyles =
            "\r\n    .lantatroBtn {\r\n        position: relative;\r\n        width: 60%;\r\n        height: 160px;\r\n        margin-bottom: 5%;\r\n        border: none;\r\n        padding: 0;\r\n        background: none;\r\n    }\r\n\r\n" +
            "        .lantatroBtn img {\r\n            display: inline-flex;\r\n            vertical-align: top;\r\n            border-radius: 3px;\r\n            max-width:100%;\r\n            max-height:100%;\r\n        }\r\n\r\n" +
            "    .lantatroTitle {\r\n        font-size: 14px;\r\n    }\r\n\r\n    ";

        [Inject]
        private NavigationManager _navManager { get; set; } = default!;

        [Inject]
        private MenuDbContext _context { get; set; } = default!;

        /// <summary>
        /// This is matched against Set.Name in the database queries below.
        /// </summary>
        [Parameter]
        public string Set { get; set; } = "Main menu";

        private string MenuSetHeading = "";
        private List<MenuButton> Buttons = new List<MenuButton>();
        private List<Row> Rows = new List<Row>();
        private string CSS = "";

        protected override async Task OnInitializedAsync()
        {
            // Including Set lets Rows[0].Set.Name supply the heading without another query.
            Rows = await _context.Rows
                .Include(r => r.Set)
                .Where(x => x.Set.Name == Set)
                .OrderBy(x => x.RowPosition).ToListAsync();

            if (Rows == null)
            {
                MenuSetHeading = "Menu set not found";
            }
            else if (Rows.Count > 0)
            {
                MenuSetHeading = Rows[0].Set.Name;
            }
            else
            {
                // ToListAsync returns an empty list, so both an unknown set name and a set without
                // rows end up here.
                MenuSetHeading = "No rows found in menu set";
            }

            // Buttons are ordered by Position across the whole set. The per-row filter in the
            // render keeps that order within each row.
            Buttons = await _context.Buttons
                .Include(b => b.Row.Set)
                .Where(b => b.Row.Set.Name == Set)
                .OrderBy (b => b.Position).ToListAsync();
        }

        private void OnSubmitMenu(int id)
        {
            // The button is re-read from the database rather than taken from Buttons. An unknown
            // id does nothing.
            MenuButton? btn = _context.Buttons.Where(b => b.ID == id).FirstOrDefault();
            if (btn != null)
            {
                switch (btn.ActionToTakeID)
                {
                    // For example, ActionPath "Host\Pages\Orders.razor" with Parameter "5" becomes
                    // "Host/Pages/Orders.razor", then "Orders.razor", then "Orders", and finally
                    // "Orders/5".
                    case "Page":
                        // ActionPath is something like "Pages/Index" (like a Blazor Web App)
                        string PageAddress = btn.ActionPath.Replace("\\", "/");
                        PageAddress = PageAddress.Replace("Host/Pages/", "");
                        PageAddress = PageAddress.Replace(".razor", "");
                        PageAddress = PageAddress.Replace(".cshtml", "");
                        if (btn.Parameter != "")
                        {
                            PageAddress = PageAddress + "/" + btn.Parameter; 
                        }
                        _navManager.NavigateTo(PageAddress, true);
                        break;
                    case "Comp":
                        // For example, "PrototyperMenuRCL\Components\MenuSetList.razor" becomes
                        // "/SPA/Comp;PrototyperMenuRCL|Components|MenuSetList". The "|" keeps the
                        // whole path in one URL segment.
                        string Path = btn.ActionPath.Replace(".razor", "");
                        Path = Path.Replace("\\", "|");
                        _navManager.NavigateTo("/SPA/Comp;" + Path, true);
                        break;
                    case "Menu":
                        // A "Menu" button with an empty ActionDetail does nothing, and other
                        // action IDs fall through the switch without navigating.
                        if (btn.ActionDetail != "")
                        {
                            _navManager.NavigateTo("/SPA/Menu;" + btn.ActionDetail, true);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The format puts the MIME type ({1}) before the data ({0}). For example, "image/png"
        /// gives "data:image/png;base64,...", and a null image gives "".
        /// </summary>
        private string ConvertToImage(byte[] image, string mimeType)
        {
            string ImageAsBase64 = "";

            if (image != null)
            {
                var base64 = Convert.ToBase64String(image);
                ImageAsBase64 = string.Format("data:{1};base64,{0}", base64, mimeType);
            }
            return ImageAsBase64;
        }

        /// <summary>
        /// GetCSS invokes this through an EventCallback bound to this component, which re-renders
        /// afterwards so the stored CSS appears in the style element.
        /// </summary>
        private void CSSReturned(string css)
        {
            CSS = css;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "style");
            builder.AddMarkupContent(1, MenuStyles);
            builder.AddContent(2, CSS);
            builder.CloseElement();
            builder.AddMarkupContent(3, "\r\n\r\n");
            builder.OpenElement(4, "h1");
            builder.AddContent(5, MenuSetHeading);
            builder.CloseElement();
            builder.AddMarkupContent(6, "\r\n\r\n\r\n");
            // GetCSS is rendered on every pass with the "Menus" theme set name and the callback
            // that fills CSS.
            builder.OpenComponent<GetCSS>(7);
            builder.AddAttribute(8, "ThemeSetName", "Menus");
            builder.AddAttribute(9, "ReturnedCSS", EventCallback.Factory.Create<string>(this, CSSReturned));
            builder.CloseComponent();

            foreach (Row row in Rows)
            {
                // A row marked to use its name gets its own "row" div holding an h2, placed before
                // that row's buttons.
                if (row.UseNameAsHeading)
                {
                    builder.OpenElement(10, "div");
                    builder.AddAttribute(11, "class", "row");
                    builder.OpenElement(12, "h2");
                    builder.AddContent(13, row.Name);
                    builder.CloseElement();
                    builder.CloseElement();
                }

                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "row");
                foreach (MenuButton btn in Buttons.Where(b => b.RowID == row.ID))
                {
                    builder.OpenElement(16, "div");
                    builder.AddAttribute(17, "class", "col-md-2");
                    builder.OpenElement(18, "button");
                    // The foreach variable is fresh on each iteration, so each lambda captures its
                    // own button's ID.
                    builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnSubmitMenu(btn.ID)));
                    builder.AddAttribute(20, "title", btn.ToolTip);
                    builder.AddAttribute(21, "class", "MenuButton lantatroBtn");
                    builder.OpenElement(22, "div");
                    builder.AddAttribute(23, "style", "max-width:100px;");
                    // Stored image bytes take precedence over ImagePath. With neither, the button
                    // shows only its title.
                    if (btn.Image != null)
                    {
                        builder.OpenElement(24, "img");
                        builder.AddAttribute(25, "src", ConvertToImage(btn.Image, btn.MimeType));
                        builder.CloseElement();
                    }
                    else if (btn.ImagePath != null)
                    {
                        builder.OpenElement(26, "img");
                        builder.AddAttribute(27, "src", btn.ImagePath);
                        builder.CloseElement();
                    }
                    builder.AddMarkupContent(28, "<br>\r\n                        ");
                    builder.OpenElement(29, "div");
                    builder.AddAttribute(30, "class", "lantatroTitle");
                    builder.AddContent(31, btn.Name);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
        }
    }
}
