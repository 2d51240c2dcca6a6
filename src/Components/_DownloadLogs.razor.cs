/*
 * Renders a Blazorise modal dialog with a title, a close button, placeholder body text and a Close
 * button, and opens it when the parent sets ShowDownloadModal to true. BuildRenderTree captures
 * the Modal instance into _downloadModal. HideModal and OnParametersSetAsync both act through that
 * captured reference, so they depend on a render having completed first.
 */
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;

namespace LogSearchClient.Components
{
    public class _DownloadLogs : ComponentBase
    {
        /// <summary>
        /// Set by the reference capture during rendering and null until the first render has been
        /// applied.
        /// </summary>
        private Modal? _downloadModal;

        /// <summary>
        /// Only a true value has an effect: it calls Show on each parameter update, and setting it
        /// to false does not hide an open dialog.
        /// </summary>
        [Parameter]
        public bool ShowDownloadModal { get; set; } = false;

        /// <summary>
        /// Never read or written.
        /// </summary>
        private int _downloadPercent;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Sequence numbers in this tree are fixed literals that Blazor uses to diff successive
            // renders, so each must stay unique and unchanged when the markup is edited.
            __builder.OpenComponent<Blazorise.Modal>(0);
            __builder.AddAttribute(
                1, 
                "ChildContent", 
                (RenderFragment)((RenderTreeBuilder __builder2) => {
                    __builder2.OpenComponent<Blazorise.ModalContent>(2);
                    __builder2.AddComponentParameter(3, "Centered", true);
                    __builder2.AddComponentParameter(4, "Scrollable", false);
                    __builder2.AddAttribute(5, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder3) => {
                        __builder3.OpenComponent<Blazorise.ModalHeader>(6);
                        __builder3.AddAttribute(7, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder4) => {
                            __builder4.OpenComponent<Blazorise.ModalTitle>(8);
                            __builder4.AddAttribute(9, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder5) => {
                                __builder5.AddContent(10, "Download Logs");
                            }));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(11, "\r\n            ");
                            __builder4.OpenComponent<Blazorise.CloseButton>(12);
                            __builder4.CloseComponent();
                        }));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(13, "\r\n        ");
                        __builder3.OpenComponent<Blazorise.ModalBody>(14);
                        __builder3.AddAttribute(15, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder4) => {
                            __builder4.AddMarkupContent(16, "<p>\r\n                this is the modal body\r\n            </p>");
                        }));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(17, "\r\n        ");
                        __builder3.OpenComponent<Blazorise.ModalFooter>(18);
                        __builder3.AddAttribute(19, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder4) => {
                            __builder4.OpenComponent<Blazorise.Button>(20);
                            __builder4.AddComponentParameter(21, nameof(Blazorise.Button.Color), Blazorise.Color.Danger);
                            // Wires the Close button to HideModal, with this component as the
                            // callback receiver so that it rerenders after the click.
                            __builder4.AddComponentParameter(22, nameof(Blazorise.Button.Clicked), EventCallback.Factory.Create<MouseEventArgs>(this, HideModal));
                            __builder4.AddAttribute(23, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder5) => {
                                __builder5.AddContent(24, "Close");
                            }));
                            __builder4.CloseComponent();
                        }));
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                })
            );
            // Stores the Modal instance once it has been created, so the methods below can call
            // Show and Hide on it.
            __builder.AddComponentReferenceCapture(25, (__value) => {
                _downloadModal = (Blazorise.Modal)__value;
            });
            __builder.CloseComponent();
        }

        private Task HideModal()
        {
            // Relies on the captured reference, and passes the task returned by Hide straight back
            // to the click callback.
            return _downloadModal!.Hide();
        }

        /// <summary>
        /// Runs on every parameter update, including the first before any render, and opens the
        /// dialog when ShowDownloadModal is true.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            // Any exception from Show is discarded and parameter setting completes normally,
            // including the exception raised on the first update when no Modal has been captured
            // yet.
            try
            {
                if (ShowDownloadModal)
                {
                    await _downloadModal!.Show();
                }
            }
            catch (Exception)
            {
                
            }
            
        }

    }
}
