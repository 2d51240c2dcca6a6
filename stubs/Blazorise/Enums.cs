// Stand-in for Blazorise: the option values that the client passes to the components.
namespace Blazorise
{
    public enum Color
    {
        Primary,
        Warning,
        Danger,
        Link
    }

    public enum ButtonType
    {
        Button,
        Submit,
        Link
    }

    public enum ModalSize
    {
        Default,
        Fullscreen
    }

    /// <summary>
    /// The names are CSS text-align values.
    /// </summary>
    public enum TextAlignment
    {
        Start,
        Center
    }
}
