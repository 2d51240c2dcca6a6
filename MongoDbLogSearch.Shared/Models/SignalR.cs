namespace MongoDbLogSearch.Shared.Models.SignalR
{
    public static class HubMethods
    {
        /// <summary>
        /// Carries a download's progress, a double from 0 to 100.
        /// </summary>
        public const string DOWNLOAD_PROGRESS_NOTIFICATION_METHOD = "DownloadProgressNotification";
    }
}
