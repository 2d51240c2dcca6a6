// Stand-in for Blazorise: text, date and time inputs bound both ways.
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Blazorise
{
    public abstract class InputEdit<TValue> : ComponentBase
    {
        private readonly string _type;
        private readonly string? _format;

        protected InputEdit(string type, string? format)
        {
            _type = type;
            _format = format;
        }

        protected abstract TValue? CurrentValue { get; }

        protected abstract EventCallback<TValue> CurrentValueChanged { get; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "type", _type);
            builder.AddAttribute(2, "class", "form-control");
            builder.AddAttribute(3, "value", CurrentValue is IFormattable formattable
                ? formattable.ToString(_format, CultureInfo.InvariantCulture)
                : CurrentValue?.ToString());
            builder.AddAttribute(4, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChange));
            builder.CloseElement();
        }

        private Task OnChange(ChangeEventArgs e)
        {
            return BindConverter.TryConvertTo<TValue>(e.Value, CultureInfo.InvariantCulture, out var value)
                ? CurrentValueChanged.InvokeAsync(value)
                : Task.CompletedTask;
        }
    }

    public class TextEdit : InputEdit<string>
    {
        public TextEdit() : base("text", null) { }

        [Parameter]
        public string? Text { get; set; }

        [Parameter]
        public EventCallback<string> TextChanged { get; set; }

        protected override string? CurrentValue => Text;

        protected override EventCallback<string> CurrentValueChanged => TextChanged;
    }

    public class DateEdit<TValue> : InputEdit<TValue>
    {
        public DateEdit() : base("date", "yyyy-MM-dd") { }

        [Parameter]
        public TValue? Date { get; set; }

        [Parameter]
        public EventCallback<TValue> DateChanged { get; set; }

        protected override TValue? CurrentValue => Date;

        protected override EventCallback<TValue> CurrentValueChanged => DateChanged;
    }

    public class TimeEdit<TValue> : InputEdit<TValue>
    {
        public TimeEdit() : base("time", "HH:mm") { }

        [Parameter]
        public TValue? Time { get; set; }

        [Parameter]
        public EventCallback<TValue> TimeChanged { get; set; }

        protected override TValue? CurrentValue => Time;

        protected override EventCallback<TValue> CurrentValueChanged => TimeChanged;
    }
}
