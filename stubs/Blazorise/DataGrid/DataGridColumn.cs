// Stand-in for Blazorise.DataGrid: a column renders nothing itself; it registers with its grid.
using Microsoft.AspNetCore.Components;

namespace Blazorise.DataGrid
{
    public enum DataGridSortMode
    {
        Single,
        Multiple
    }

    public class DataGridColumn<TItem> : ComponentBase
    {
        [CascadingParameter]
        public DataGrid<TItem>? Grid { get; set; }

        /// <summary>
        /// Name of the TItem property that the column sorts and filters by.
        /// </summary>
        [Parameter]
        public string? Field { get; set; }

        [Parameter]
        public bool Sortable { get; set; } = true;

        [Parameter]
        public bool Filterable { get; set; } = true;

        [Parameter]
        public string? FilterCellClass { get; set; }

        [Parameter]
        public TextAlignment HeaderTextAlignment { get; set; }

        [Parameter]
        public TextAlignment TextAlignment { get; set; }

        [Parameter]
        public RenderFragment? CaptionTemplate { get; set; }

        [Parameter]
        public RenderFragment<TItem>? DisplayTemplate { get; set; }

        protected override void OnInitialized()
        {
            Grid?.AddColumn(this);
        }
    }
}
