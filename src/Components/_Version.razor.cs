/*
 * Renders a fixed version label in extra-small text, as static markup that changes only when the
 * markup itself is edited.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LogSearchClient.Components
{
    public class _Version : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.AddMarkupContent(0, "<p style=\"font-size:x-small\">\r\n    v 2024-07-16 13:00\r\n</p>");
        }
    }
}
