// Stand-in for Blazorise: components that only wrap their ChildContent in one element.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Blazorise
{
    public abstract class Block : ComponentBase
    {
        private readonly string _tag;
        private readonly string? _class;

        protected Block(string tag, string? cssClass)
        {
            _tag = tag;
            _class = cssClass;
        }

        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        protected virtual string? CssClass => _class;

        protected virtual string? Style => null;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, _tag);
            builder.AddAttribute(1, "class", CssClass);
            builder.AddAttribute(2, "style", Style);
            builder.AddContent(3, ChildContent);
            builder.CloseElement();
        }
    }

    public class Jumbotron : Block
    {
        public Jumbotron() : base("div", "p-4 mb-4 bg-light rounded-3") { }
    }

    public class Field : Block
    {
        public Field() : base("div", "mb-3") { }
    }

    public class FieldLabel : Block
    {
        public FieldLabel() : base("label", "form-label d-block") { }
    }

    public class Div : Block
    {
        public Div() : base("div", null) { }

        [Parameter]
        public string? Class { get; set; }

        protected override string? CssClass => Class;
    }

    public class Span : Block
    {
        public Span() : base("span", null) { }
    }

    public class ModalHeader : Block
    {
        public ModalHeader() : base("div", "modal-header") { }
    }

    public class ModalTitle : Block
    {
        public ModalTitle() : base("h5", "modal-title") { }
    }

    public class ModalBody : Block
    {
        public ModalBody() : base("div", "modal-body") { }

        /// <summary>
        /// Fills the height that a fullscreen ModalContent leaves.
        /// </summary>
        protected override string? Style => "flex:1";
    }

    public class ModalFooter : Block
    {
        public ModalFooter() : base("div", "modal-footer") { }
    }
}
