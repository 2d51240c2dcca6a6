/*
 * Writes four log records with timestamps relative to now to a temporary JSON file and points the
 * LogsFile setting at it. It then starts the server program on a real Kestrel port, so the tests'
 * HttpClient and hub can reach it. HostUrl is read from the bound address after start-up.
 */
using System.Text.Json;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;

namespace LogSearchClient.Tests
{
    /// <summary>
    /// The stand-in log server on a free loopback port, over a data file written here with
    /// timestamps relative to now.
    /// </summary>
    public class LogServerFixture : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates an empty file with a unique name, which the constructor then
        /// overwrites.
        /// </summary>
        private readonly string _logsFile = Path.GetTempFileName();
        /// <summary>
        /// Inside LogSearchClient.Tests, a bare Program would resolve to LogSearchClient.Program,
        /// hence global::.
        /// </summary>
        private readonly WebApplicationFactory<global::Program> _factory;

        public LogServerFixture()
        {
            // One "now" fixes the order: a1 at thirty minutes, a2 a minute later in the same
            // transaction, b1 at three hours and c1 at three days. All of them fall within a
            // five-day search.
            var now = DateTime.Now;
            var records = new[]
            {
                Record("a1", "search", "txn-a", now.AddMinutes(-30)),
                Record("a2", "on_search", "txn-a", now.AddMinutes(-29)),
                Record("b1", "search", "txn-b", now.AddHours(-3)),
                Record("c1", "search", "txn-c", now.AddDays(-3))
            };
            File.WriteAllText(_logsFile, JsonSerializer.Serialize(records));

            // WebApplication reads settings from the environment too.
            Environment.SetEnvironmentVariable("LogsFile", _logsFile);
            _factory = new WebApplicationFactory<global::Program>();
            // Port 0 lets the operating system choose a free port.
            _factory.UseKestrel(0);
            _factory.StartServer();
            // The bound address has no trailing slash; adding one lets relative paths such as
            // OndcLog/search append to it.
            HostUrl = _factory.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First() + "/";
        }

        public string HostUrl { get; }

        private static object Record(string id, string action, string transactionId, DateTime timestamp)
        {
            // Every record shares the domain, city, bap_id and bpp_id, so only the id, action,
            // transaction and time tell them apart.
            return new
            {
                Id = id,
                Type = "REQUEST_FROM_BAP_TO_BPP",
                timestampIST = timestamp,
                context = new
                {
                    domain = "ONDC:RET10",
                    action,
                    city = "std:080",
                    transaction_id = transactionId,
                    message_id = "msg-" + id,
                    bap_id = "buyer.example.com",
                    bpp_id = "seller.example.com"
                },
                message = new { order = new { id = "order-" + transactionId } }
            };
        }

        public void Dispose()
        {
            _factory.Dispose();
            File.Delete(_logsFile);
        }
    }
}
