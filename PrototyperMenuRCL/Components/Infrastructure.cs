/*
 * Renders a row of tab buttons, one per entry in the components array, and below them the
 * component whose index is in selected. Clicking a button stores its index in selected; the click
 * callback then re-renders the component with the new highlight and content. The content is built
 * from the selected entry's type, not from the stored instance.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace PrototyperMenuRCL.Components
{
    // Example of tabbed form to maintain multiple maintenance forms
    public class Infrastructure : ComponentBase
    {
        /// <summary>
        /// Recomputed on every access; the stored instances only supply these types.
        /// </summary>
        private Type[] types => components.Select(c => c.GetType()).ToArray();

        private int selected;
        private ComponentBase[] components = new ComponentBase[] { new Actions(), new MenuSetList() };

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "// Example of tabbed form to maintain multiple maintenance forms\r\n\r\n");
            builder.AddMarkupContent(1, "<h3>Infrastructure</h3>\r\n");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "btn-group");
            foreach (Type type in types)
            {
                // Array.IndexOf returns the first match, so two entries of the same type would
                // both map to the earlier index.
                if (Array.IndexOf(types, type) == selected)
                {
                    builder.OpenElement(4, "button");
                    builder.AddAttribute(5, "class", "btn btn-primary");
                    // The lambda captures this iteration's type, so each button stores its own
                    // index.
                    builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => selected = Array.IndexOf(types, type)));
                    builder.AddContent(7, type.Name);
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(8, "button");
                    builder.AddAttribute(9, "class", "btn btn-secondary");
                    builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => selected = Array.IndexOf(types, type)));
                    builder.AddContent(11, type.Name);
                    builder.CloseElement();
                }
            }
            builder.CloseElement();

            builder.AddMarkupContent(12, "\r\n ");
            // Needs a non-empty components array, because selected starts at 0.
            builder.AddContent(13, GetRenderFragment(types[selected]));
        }

        private RenderFragment GetRenderFragment(Type type)
        {
            return renderTreeBuilder =>
            {
                // The framework creates a new instance from the type, so switching tabs discards
                // the old tab's component state.
                renderTreeBuilder.OpenComponent(0, type);
                renderTreeBuilder.CloseComponent();
            };
        }
    }
}
