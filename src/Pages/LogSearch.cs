/*
 * Holds the state of a log search page: the search request, the current results, the row being
 * fetched or downloaded, download progress, the date-range inputs and the hub connection used for
 * progress notifications. The constructor gives every field a usable starting value, so the page
 * can render before any data arrives. The startup and event handlers then read and overwrite these
 * fields.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Blazorise;
using Blazorise.DataGrid;
using Microsoft.AspNetCore.SignalR.Client;
using MongoDbLogSearch.Shared.Models.Common;
using MongoDbLogSearch.Shared.Models.OndcLogs;
using MongoDbLogSearch.Shared.Models.SignalR;
using System.Text.Json;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Components.Routing;
using System.ComponentModel.DataAnnotations;
using LogSearchClient.Components;
using Microsoft.JSInterop;

namespace LogSearchClient.Pages
{
    [Route("/search")]
#pragma warning disable CS8618 
    public partial class LogSearch : ComponentBase, IAsyncDisposable
    {
        private SearchLogsRequest _searchLogsRequest;
        private SearchLogsResponseList? _searchLogsResponseList;
        private bool _isLoadingGrid;
        private bool _isDownloadingFile;
        /// <summary>
        /// Stays empty until a download request succeeds; it then holds the host base URL joined to
        /// the file path the server returns.
        /// </summary>
        private string _downloadUrl;
        /// <summary>
        /// Set from hub progress notifications by truncating the reported double to an int, and
        /// reset to 0 before each search and each download.
        /// </summary>
        private int _downloadPercent;
        private List<string> _typePickListItems;
        private Modal _modalRef;
        private List<BaseCollectionItemResponse> _transactionDetails;
        private string _transactionDetailsJson;
        /// <summary>
        /// These ids mark which grid row has a details or download request in progress; an empty
        /// string means none is.
        /// </summary>
        private string _detailsTransactionId;
        private string _detailsRowId;
        private string _downloadRowId;
        /// <summary>
        /// A value above zero selects a window of that many hours ending now; zero or less makes
        /// the search use the separate date and time fields.
        /// </summary>
        private double _dateIntervalHours;
        private DateTime _customStartDate;
        private string _selectedDomainCode;
        private DateOnly _startDateOnlyIST;
        private DateOnly _endDateOnlyIST;
        private TimeOnly _startTimeOnlyIST;
        private TimeOnly _endTimeOnlyIST;
        private string _loggedInEmail;
        private HubConnection _hubConn;
        private bool _isConnected;

        [Inject]
        NavigationManager _navManager { get; set; }

        [Inject]
        IJSRuntime _jsRuntime { get; set; }

        [Inject]
        HttpClient _http { get; set; }

        public LogSearch()
        {
            _searchLogsRequest = new SearchLogsRequest();

            _downloadUrl = string.Empty;
            _typePickListItems = new List<string>();

            _transactionDetails = new List<BaseCollectionItemResponse>();
            _transactionDetailsJson = string.Empty;
            _detailsTransactionId = string.Empty;
            _detailsRowId = "";
            _downloadRowId = "";
            _customStartDate = DateTime.Now;

            _selectedDomainCode = "";
            // Both dates start as today; initialization later moves the start back one day.
            _startDateOnlyIST = DateOnly.FromDateTime(DateTime.Now);
            _endDateOnlyIST = DateOnly.FromDateTime(DateTime.Now);
            _startTimeOnlyIST = TimeOnly.FromDateTime(DateTime.Now);
            _endTimeOnlyIST = TimeOnly.FromDateTime(DateTime.Now);
            // Built from the clock's tick count at construction, and sent both to the hub and in
            // the download query string.
            _loggedInEmail = $"{DateTime.Now.Ticks}@email.com";
        }
    }
}
