namespace MongoDbLogSearch.Shared.Models.Common
{
    public static class Settings
    {
        public const int MAX_RECORDS_TO_FETCH = 1000;
    }

    /// <summary>
    /// One log collection for each ONDC action and each one's on_ callback.
    /// </summary>
    public static class DbCollectionNames
    {
        public static readonly string[] Names =
        {
            "search", "on_search", "select", "on_select", "init", "on_init", "confirm", "on_confirm",
            "status", "on_status", "track", "on_track", "cancel", "on_cancel", "update", "on_update",
            "rating", "on_rating", "support", "on_support"
        };
    }

    /// <summary>
    /// (name, code) pairs of ONDC domains; the first, with an empty code, stands for any domain.
    /// </summary>
    public static class Domains
    {
        public static readonly (string, string)[] Names =
        {
            ("Any", ""),
            ("Grocery", "ONDC:RET10"),
            ("Food & Beverage", "ONDC:RET11"),
            ("Fashion", "ONDC:RET12"),
            ("Beauty & Personal Care", "ONDC:RET13"),
            ("Electronics", "ONDC:RET14"),
            ("Home & Kitchen", "ONDC:RET16"),
            ("Health & Wellness", "ONDC:RET18"),
            ("Mobility", "ONDC:TRV10"),
            ("Logistics", "ONDC:LOG10"),
            ("Financial Services", "ONDC:FIS12")
        };
    }

    public class PaginationRequestDto
    {
        public int PageSize { get; set; }
        public int PageNumber { get; set; }
    }

    public class FileNameObj
    {
        /// <summary>
        /// Path of a prepared download, relative to the server's root.
        /// </summary>
        public string Url { get; set; } = string.Empty;
    }
}
