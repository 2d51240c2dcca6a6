/*
 * Shows a small loading image while the parent sets Visible to true, and renders nothing
 * otherwise.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LogSearchClient.Components
{
    public class LoadingGif : ComponentBase
    {
        [Parameter]
        public bool Visible { get; set; } = false;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // With Visible false the component emits no markup at all, so the image takes no
            // layout space.
            if (Visible)
            {
                __builder.AddMarkupContent(0, "<img src=\"/images/loading.gif\" style=\"width:2rem; margin:0 1rem 0.5rem 1rem\" alt>");
            }
        }
    }
}
