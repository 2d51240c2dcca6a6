/*
 * Drives the search page. At startup it builds a hub connection that pushes download percentages
 * into the page and fills the type pick list. Submitting the form posts the shared request object
 * and replaces the grid results. Clicking a row fetches its entries, pretty-prints them and shows
 * them in a modal. A download click registers the user with the hub before requesting a file, so
 * progress can update the page while that request is pending. Row-id fields mark which row is busy
 * so the markup can show it.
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
    public partial class LogSearch : ComponentBase
    {
        protected override async Task OnInitializedAsync()
        {
            var hubUrl = Program.hostUrl + "hubs/notifications";
            _hubConn = new HubConnectionBuilder().WithUrl(hubUrl).Build();

            // The progress handler is registered before the connection is started, so it is in
            // place once notifications can arrive.
            _hubConn.On<double>(HubMethods.DOWNLOAD_PROGRESS_NOTIFICATION_METHOD, (progress) =>
            {
                Console.WriteLine($"Downloaded:{progress}");
                _downloadPercent = (int)progress;
                StateHasChanged();
            });

            if (!IsConnected())
            {
                // ConnectToHub is async void and not awaited, so initialization continues while
                // the connection starts.
                ConnectToHub();
            }

            // The start becomes the day before the end date. Both times are the constructor's
            // current time, so the default window is 24 hours.
            _startDateOnlyIST = _endDateOnlyIST.AddDays(-1);

            // Awaiting an incomplete task lets the first render happen before the pick list is
            // filled.
            await Task.Delay(1);
            _isLoadingGrid = true;
            _typePickListItems.Clear();
            _typePickListItems.Add("REQUEST_FROM_BPP_TO_BAP");
            _typePickListItems.Add("ACK_FROM_BPP_TO_GATEWAY");
            _isLoadingGrid = false;
            StateHasChanged();
        }

        public async ValueTask DisposeAsync()
        {
            await _hubConn.DisposeAsync();
        }

        /// <summary>
        /// Because this is async void, every exception must be caught here; it is shown in a
        /// browser alert rather than reaching the caller.
        /// </summary>
        private async void ConnectToHub()
        {
            try
            {
                await _hubConn.StartAsync();
                if (IsConnected())
                {
                    await _hubConn.SendAsync("SetUserCredentials", _loggedInEmail);
                }
            }
            catch (Exception ex)
            {
                await _jsRuntime.InvokeVoidAsync("alert", ex.Message);
            }
        }

        /// <summary>
        /// Each call refreshes the _isConnected field and asks for a re-render, as well as
        /// returning the state.
        /// </summary>
        private bool IsConnected()
        {
            _isConnected = _hubConn.State == HubConnectionState.Connected;
            StateHasChanged();
            return _isConnected;
        }

        private async Task OnValidSubmit()
        {
            await FetchSearchResults();
            StateHasChanged();
        }

        private async Task FetchSearchResults()
        {
            _isLoadingGrid = true;
            _isDownloadingFile = false;
            _downloadUrl = string.Empty;
            _downloadRowId = string.Empty;
            _downloadPercent = 0;
            StateHasChanged();

            // Every search asks for the first page at the maximum record count.
            _searchLogsRequest.PaginationRequestDto.PageSize = Settings.MAX_RECORDS_TO_FETCH;
            _searchLogsRequest.PaginationRequestDto.PageNumber = 1;

            var filters = _searchLogsRequest.FieldFiltersDto;

            if (_dateIntervalHours > 0)
            {
                filters.EndDateIST = DateTime.Now;
                // For example, 6 hours gives an end of now and a start of now minus 6 hours.
                filters.StartDateIST = filters.EndDateIST.AddHours(-1 * _dateIntervalHours);
            }
            else
            {
                // The date and time inputs are combined, for example yesterday plus a start time
                // and today plus an end time.
                filters.StartDateIST = _startDateOnlyIST.ToDateTime(_startTimeOnlyIST);
                filters.EndDateIST = _endDateOnlyIST.ToDateTime(_endTimeOnlyIST);

                Console.WriteLine("---" + filters.StartDateIST.ToString());
                Console.WriteLine("***" + filters.EndDateIST.ToString());
            }

            try
            {
                var result = await _http.PostAsJsonAsync("OndcLog/search", _searchLogsRequest);

                if (result.IsSuccessStatusCode)
                {
                    _searchLogsResponseList = await result.Content.ReadFromJsonAsync<SearchLogsResponseList>();
                }
            }
            catch (Exception ex)
            {
                await _jsRuntime.InvokeVoidAsync("alert", ex.Message);
            }
            // On a failed status or an error the previous results stay on screen.
            _isLoadingGrid = false;
        }

        private async Task ClearFiltersClicked()
        {
            _searchLogsRequest.FieldFiltersDto.ResetFilters();
            await Task.Delay(1);
        }

        private async void TransactionIdClickedAsync(string rowId, string action, string transaction_id)
        {
            _detailsTransactionId = transaction_id;
            _detailsRowId = rowId;

            try
            {
                var result = await _http.GetAsync("OndcLog/details?action=all&transaction_id=" + transaction_id);
                // The busy markers are cleared as soon as the response arrives, before the body is
                // read.
                _detailsTransactionId = _detailsRowId = string.Empty;
                StateHasChanged();
                if (result.IsSuccessStatusCode)
                {
                    var serializerOptions = new JsonSerializerOptions()
                    {
                        WriteIndented = true
                    };

                    _transactionDetails = await result.Content.ReadFromJsonAsync<List<BaseCollectionItemResponse>>();
                    // The modal shows the parsed list re-serialized with indentation, not the raw
                    // response text.
                    _transactionDetailsJson = JsonSerializer.Serialize(_transactionDetails, serializerOptions);
                    await _modalRef.Show();
                }
            }
            catch (Exception ex)
            {
                _detailsTransactionId = _detailsRowId = string.Empty;
                StateHasChanged();
                await _jsRuntime.InvokeVoidAsync("alert", ex.Message);
            }
        }

        private async void IdDetailsClicked(string rowId, string action)
        {
            _detailsRowId = rowId;
            _detailsTransactionId = string.Empty;
            try
            {
                var result = await _http.GetAsync($"OndcLog/id_details?action={action}&id=" + rowId);
                _detailsRowId = string.Empty;
                StateHasChanged();
                if (result.IsSuccessStatusCode)
                {
                    var serializerOptions = new JsonSerializerOptions()
                    {
                        WriteIndented = true
                    };

                    _transactionDetails = await result.Content.ReadFromJsonAsync<List<BaseCollectionItemResponse>>();
                    _transactionDetailsJson = JsonSerializer.Serialize(_transactionDetails, serializerOptions);
                    await _modalRef.Show();
                }
                else
                {
                    // A non-success status shows its reason phrase. The transaction handler has no
                    // such branch and shows nothing in that case.
                    await _jsRuntime.InvokeAsync<string>("alert", result.ReasonPhrase);
                }
            }
            catch (Exception ex)
            {
                _detailsRowId = string.Empty;
                StateHasChanged();
                await _jsRuntime.InvokeVoidAsync("alert", ex.Message);
            }
        }

        private Task HideModal()
        {
            return _modalRef.Hide();
        }

        private async Task CopyToClipboardClicked()
        {
            // Copies the same indented JSON that the modal displays.
            await _jsRuntime.InvokeVoidAsync("navigator.clipboard.writeText", _transactionDetailsJson);
        }

        private async Task DownloadLogsClicked(string rowId, string transaction_id)
        {
            _detailsTransactionId = transaction_id;
            _downloadRowId = rowId;
            _downloadUrl = string.Empty;
            _downloadPercent = 0;
            try
            {
                _isDownloadingFile = true;
                StateHasChanged();

                // Credentials are sent again just before the request, and the same email goes in
                // the query, so progress notifications can update _downloadPercent while the GET
                // is pending.
                await _hubConn.SendAsync("SetUserCredentials", _loggedInEmail);
                var result = await _http.GetAsync("OndcLog/download_logs?transaction_id=" + transaction_id
                 + "&email=" + _loggedInEmail);
                _isDownloadingFile = false;

                StateHasChanged();

                if (result.IsSuccessStatusCode)
                {
                    var fileNameObj = await result.Content.ReadFromJsonAsync<FileNameObj>();

                    // The returned relative Url is joined to Program.hostUrl, the same base the
                    // hub URL is built on.
                    _downloadUrl = Program.hostUrl + fileNameObj.Url;
                }
            }
            catch (Exception ex)
            {

                await _jsRuntime.InvokeVoidAsync("alert", ex.Message);

            }
        }
    }
}
