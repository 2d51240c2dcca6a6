/*
 * Models the data exchanged with the log server. A SearchLogsRequest pairs field filters with a
 * page request, and a search answers with SearchLogsResponseList grid rows. A
 * BaseCollectionItemResponse carries one whole record as raw context and message JSON.
 * FieldFiltersDto starts on the first collection with empty text filters, and ResetFilters returns
 * the text filters to that start.
 */
using System.Text.Json.Nodes;
using MongoDbLogSearch.Shared.Models.Common;

namespace MongoDbLogSearch.Shared.Models.OndcLogs
{
    public class SearchLogsRequest
    {
        /// <summary>
        /// Both parts are created up front, so a new request is never null inside but has a page
        /// size and number of zero until they are set.
        /// </summary>
        public FieldFiltersDto FieldFiltersDto { get; set; } = new FieldFiltersDto();
        public PaginationRequestDto PaginationRequestDto { get; set; } = new PaginationRequestDto();
    }

    public class FieldFiltersDto
    {
        /// <summary>
        /// Names[0] is "search", so a new filter set targets the search collection.
        /// </summary>
        public string action { get; set; } = DbCollectionNames.Names[0];
        public string transaction_id { get; set; } = string.Empty;
        public string message_id { get; set; } = string.Empty;
        public string bap_id { get; set; } = string.Empty;
        public string bpp_id { get; set; } = string.Empty;
        /// <summary>
        /// An empty domain equals the code of the ("Any", "") entry in Domains.Names.
        /// </summary>
        public string domain { get; set; } = string.Empty;
        public string city { get; set; } = string.Empty;
        /// <summary>
        /// Neither date has a default, so both stay DateTime.MinValue until the caller sets the
        /// range.
        /// </summary>
        public DateTime StartDateIST { get; set; }
        public DateTime EndDateIST { get; set; }

        /// <summary>
        /// Empties the text filters; the action and the dates stay.
        /// </summary>
        public void ResetFilters()
        {
            // The chained assignment empties all six text filters in one statement, which also
            // returns domain to the Any entry's code.
            transaction_id = message_id = bap_id = bpp_id = domain = city = string.Empty;
        }
    }

    public class SearchLogsResponseList
    {
        public List<SearchCollectionItemVm> SearchLogsResponseItems { get; set; } = new List<SearchCollectionItemVm>();
    }

    /// <summary>
    /// One grid row.
    /// </summary>
    public class SearchCollectionItemVm
    {
        public string Id { get; set; } = string.Empty;
        public DateTime timestampIST { get; set; }
        public string transaction_id { get; set; } = string.Empty;
        public string message_id { get; set; } = string.Empty;
        public string bap_id { get; set; } = string.Empty;
        public string bpp_id { get; set; } = string.Empty;
        public string domain { get; set; } = string.Empty;
        public string city { get; set; } = string.Empty;
        public string action { get; set; } = string.Empty;
        public string Type { get; set; } = string.Empty;
    }

    /// <summary>
    /// One log record whole: the logged ONDC message's context and message bodies as JSON.
    /// </summary>
    public class BaseCollectionItemResponse
    {
        public string Id { get; set; } = string.Empty;
        public string Type { get; set; } = string.Empty;
        public DateTime timestampIST { get; set; }
        public JsonObject? context { get; set; }
        public JsonObject? message { get; set; }
    }
}
