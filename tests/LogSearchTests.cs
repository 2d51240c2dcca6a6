/*
 * Drives the LogSearch page under bUnit against the log server that LogServerFixture starts once
 * for the class. The page tests cover search, clearing filters, the JSON detail views with
 * copying, and the download link; one more test drives the _DownloadLogs dialog alone. Each page
 * test triggers through Act and then waits with WaitForAssertion, up to Timeout, for the answer to
 * render. The expected rows come from the fixture's four records: three search records in txn-a,
 * txn-b and txn-c, and one on_search record that shares txn-a.
 */
using System.IO.Compression;
using System.Reflection;
using Bunit;
using LogSearchClient.Components;
using LogSearchClient.Pages;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace LogSearchClient.Tests
{
    /// <summary>
    /// Goes through the search page as the program joins it: its HttpClient and Program.hostUrl
    /// point at the stand-in server.
    /// </summary>
    public class LogSearchTests : BunitContext, IClassFixture<LogServerFixture>
    {
        /// <summary>
        /// This is the upper bound for each wait; a wait returns as soon as its check passes.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);
        /// <summary>
        /// Kept for HostUrl, which the download test compares the link against.
        /// </summary>
        private readonly LogServerFixture _server;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test sets the static Program.hostUrl
        /// and registers its own HttpClient before rendering.
        /// </summary>
        public LogSearchTests(LogServerFixture server)
        {
            _server = server;
            Program.hostUrl = server.HostUrl;
            Services.AddSingleton(new HttpClient { BaseAddress = new Uri(server.HostUrl) });
            // Loose mode gives JavaScript calls that no test set up a default result instead of
            // failing the render.
            JSInterop.Mode = JSRuntimeMode.Loose;
        }

        /// <summary>
        /// Finds and triggers on the renderer's thread, so that no render from the hub or an
        /// answer in flight comes between them.
        /// </summary>
        private static void Act(IRenderedComponent<LogSearch> page, Action action)
        {
            page.InvokeAsync(action).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Returns the trimmed text of one cell, by zero-based index, from every body row in row
        /// order; the tests read index 2 for transaction ids.
        /// </summary>
        private static string[] Column(IRenderedComponent<LogSearch> page, int column)
        {
            return page.FindAll("tbody tr").Select(row => row.Children[column].TextContent.Trim()).ToArray();
        }

        /// <summary>
        /// Renders the page once its hub is connected, then searches the Custom range from five
        /// days ago up to now.
        /// </summary>
        private IRenderedComponent<LogSearch> RenderAndSearch()
        {
            var page = Render<LogSearch>();
            // The connection flag is private, so it is read through reflection; waiting on it
            // keeps the search from starting before the page's hub is connected.
            var isConnected = typeof(LogSearch).GetField("_isConnected", BindingFlags.NonPublic | BindingFlags.Instance)!;
            page.WaitForState(() => (bool)isConnected.GetValue(page.Instance)!, Timeout);
            Act(page, () =>
            {
                // Five days back from the first date input covers c1, which is three days old.
                page.FindAll("input[type=date]")[0].Change(DateTime.Today.AddDays(-5).ToString("yyyy-MM-dd"));
                page.Find("form").Submit();
            });
            // Three rows are expected, a1, b1 and c1; a2 is in range but is an on_search record.
            page.WaitForAssertion(() => Assert.Equal(3, page.FindAll("tbody tr").Count), Timeout);
            return page;
        }

        [Fact]
        public void Search_ListsTheRecordsOfTheActionInTheRangeThatMatchTheFilters()
        {
            var page = RenderAndSearch();
            // Rows come newest first: txn-a at thirty minutes, txn-b at three hours and txn-c at
            // three days old.
            Assert.Equal(new[] { "txn-a", "txn-b", "txn-c" }, Column(page, 2));
            Assert.Contains("3 records fetched.", page.Markup);

            Act(page, () =>
            {
                page.FindAll("input[type=text]")[0].Change("txn-b");
                page.Find("form").Submit();
            });
            page.WaitForAssertion(() => Assert.Equal(new[] { "txn-b" }, Column(page, 2)), Timeout);

            Act(page, () =>
            {
                // The text filter is emptied first, so only the second select's value narrows this
                // result.
                page.FindAll("input[type=text]")[0].Change("");
                page.FindAll("select")[1].Change("1");
                page.Find("form").Submit();
            });
            page.WaitForAssertion(() => Assert.Equal(new[] { "txn-a" }, Column(page, 2)), Timeout);
        }

        [Fact]
        public void ClearFilters_EmptiesTheTextFiltersAndKeepsTheAction()
        {
            // This test needs no search results, so it does not wait for the hub.
            var page = Render<LogSearch>();
            Act(page, () =>
            {
                foreach (var input in page.FindAll("input[type=text]"))
                {
                    input.Change("x");
                }
                // After clearing, the domain select should fall back to "" and the action select
                // should keep on_search. This mirrors ResetFilters, which empties domain and keeps
                // action.
                page.FindAll("select")[2].Change("ONDC:RET10");
                page.FindAll("select")[0].Change("on_search");
                page.Find("button.btn-warning").Click();
            });

            page.WaitForAssertion(() => Assert.All(page.FindAll("input[type=text]"), input => Assert.Equal("", input.GetAttribute("value"))), Timeout);
            Assert.Equal("", page.FindAll("select")[2].GetAttribute("value"));
            Assert.Equal("on_search", page.FindAll("select")[0].GetAttribute("value"));
        }

        [Fact]
        public void Details_ShowTheRecordOrTheWholeTransactionAsJson_AndCopyIt()
        {
            var page = RenderAndSearch();
            // The matcher accepts any arguments, so every clipboard write is recorded for the
            // comparison at the end.
            var copy = JSInterop.SetupVoid("navigator.clipboard.writeText", _ => true);

            // The first link of txn-a's row shows that record alone: a1 appears and a2 does not.
            Act(page, () => page.FindAll("tbody tr")[0].QuerySelectorAll("a")[0].Click());
            page.WaitForAssertion(() => Assert.Contains("\"Id\": \"a1\"", page.Find("textarea").TextContent), Timeout);
            Assert.DoesNotContain("\"a2\"", page.Find("textarea").TextContent);
            // The dialog must close here, so that the next textarea found belongs to the second
            // view.
            Act(page, () => page.Find(".modal-footer button").Click());
            page.WaitForAssertion(() => Assert.Empty(page.FindAll("textarea")), Timeout);

            // The second link shows the whole transaction, with both a1 and a2.
            Act(page, () => page.FindAll("tbody tr")[0].QuerySelectorAll("a")[1].Click());
            page.WaitForAssertion(() => Assert.Contains("\"Id\": \"a2\"", page.Find("textarea").TextContent), Timeout);
            Assert.Contains("\"Id\": \"a1\"", page.Find("textarea").TextContent);

            // The header's copy button should pass exactly the shown JSON to
            // navigator.clipboard.writeText.
            Act(page, () => page.Find(".modal-header button.btn-link").Click());
            page.WaitForAssertion(() => Assert.Equal(page.Find("textarea").TextContent,
                copy.VerifyInvoke("navigator.clipboard.writeText").Arguments[0]), Timeout);
        }

        [Fact]
        public async Task DownloadLogs_EndsInALinkToTheTransactionsZip()
        {
            var page = RenderAndSearch();

            Act(page, () => page.FindAll("tbody tr")[0].QuerySelector("button")!.Click());
            page.WaitForAssertion(() => Assert.NotNull(page.Find("tbody a.bg-warning")), Timeout);

            var url = page.Find("tbody a.bg-warning").GetAttribute("href")!;
            // The link must be absolute on HostUrl, so a plain HttpClient with no base address can
            // fetch it.
            Assert.StartsWith(_server.HostUrl + "downloads/", url);
            using var zip = new ZipArchive(await new HttpClient().GetStreamAsync(url));
            // txn-a holds two records, a1 and a2, so two zip entries are expected.
            Assert.Equal(2, zip.Entries.Count);
        }

        [Fact]
        public void DownloadLogsDialog_OpensOnlyWhenShowDownloadModalIsTrue_AndCloses()
        {
            // The dialog is rendered on its own, with no page or server needed.
            var dialog = Render<_DownloadLogs>();
            dialog.Render(parameters => parameters.Add(d => d.ShowDownloadModal, false));
            Assert.Empty(dialog.FindAll(".modal"));

            dialog.Render(parameters => parameters.Add(d => d.ShowDownloadModal, true));
            Assert.Contains("Download Logs", dialog.Find(".modal-title").TextContent);

            // The footer button should hide the modal without the test resetting
            // ShowDownloadModal.
            dialog.Find(".modal-footer button").Click();
            Assert.Empty(dialog.FindAll(".modal"));
        }
    }
}
