// Stand-in for the ONDC log search server, which is not part of this repository and kept its logs
// in MongoDB: the same HTTP API and SignalR hub, over the log records that it reads at start from
// the JSON file named by the setting LogsFile. A record's collection is its context's action.
using System.IO.Compression;
using System.Text.Json;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.FileProviders;
using MongoDbLogSearch.Shared.Models.Common;
using MongoDbLogSearch.Shared.Models.OndcLogs;
using MongoDbLogSearch.Shared.Models.SignalR;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSignalR();
// The client is served from another port of this machine.
builder.Services.AddCors(options => options.AddDefaultPolicy(policy => policy
    .SetIsOriginAllowed(origin => new Uri(origin).IsLoopback)
    .AllowAnyHeader()
    .AllowAnyMethod()
    .AllowCredentials()));
var app = builder.Build();

var logsFile = Path.Combine(app.Environment.ContentRootPath, app.Configuration["LogsFile"]!);
var records = JsonSerializer.Deserialize<List<BaseCollectionItemResponse>>(File.ReadAllText(logsFile), JsonSerializerOptions.Web)!;
var downloadsDir = Directory.CreateDirectory(Path.Combine(app.Environment.ContentRootPath, "wwwroot", "downloads")).FullName;

app.UseCors();
app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(downloadsDir), RequestPath = "/downloads" });
app.MapHub<NotificationsHub>("hubs/notifications");

string ContextField(BaseCollectionItemResponse record, string name)
{
    return (string?)record.context?[name] ?? string.Empty;
}

app.MapPost("OndcLog/search", (SearchLogsRequest request) =>
{
    var filters = request.FieldFiltersDto;
    var equalFilters = new[]
    {
        ("transaction_id", filters.transaction_id), ("message_id", filters.message_id), ("bap_id", filters.bap_id),
        ("bpp_id", filters.bpp_id), ("domain", filters.domain), ("city", filters.city)
    };
    var pagination = request.PaginationRequestDto;
    var items = records
        .Where(r => ContextField(r, "action") == filters.action)
        .Where(r => r.timestampIST >= filters.StartDateIST && r.timestampIST <= filters.EndDateIST)
        .Where(r => equalFilters.All(f => string.IsNullOrEmpty(f.Item2) || ContextField(r, f.Item1) == f.Item2))
        .OrderByDescending(r => r.timestampIST)
        .Skip((pagination.PageNumber - 1) * pagination.PageSize)
        .Take(pagination.PageSize)
        .Select(r => new SearchCollectionItemVm
        {
            Id = r.Id,
            timestampIST = r.timestampIST,
            transaction_id = ContextField(r, "transaction_id"),
            message_id = ContextField(r, "message_id"),
            bap_id = ContextField(r, "bap_id"),
            bpp_id = ContextField(r, "bpp_id"),
            domain = ContextField(r, "domain"),
            city = ContextField(r, "city"),
            action = ContextField(r, "action"),
            Type = r.Type
        });
    return new SearchLogsResponseList { SearchLogsResponseItems = items.ToList() };
});

List<BaseCollectionItemResponse> TransactionRecords(string transactionId)
{
    return records.Where(r => ContextField(r, "transaction_id") == transactionId).OrderBy(r => r.timestampIST).ToList();
}

app.MapGet("OndcLog/details", (string transaction_id) => TransactionRecords(transaction_id));

app.MapGet("OndcLog/id_details", (string action, string id) =>
{
    var record = records.FirstOrDefault(r => r.Id == id && ContextField(r, "action") == action);
    return record == null ? Results.NotFound() : Results.Ok(new List<BaseCollectionItemResponse> { record });
});

app.MapGet("OndcLog/download_logs", async (string transaction_id, string email, IHubContext<NotificationsHub> hub) =>
{
    var transaction = TransactionRecords(transaction_id);
    var fileName = $"logs-{Guid.NewGuid():N}.zip";
    var indented = new JsonSerializerOptions { WriteIndented = true };
    using (var zip = ZipFile.Open(Path.Combine(downloadsDir, fileName), ZipArchiveMode.Create))
    {
        for (var i = 0; i < transaction.Count; i++)
        {
            using (var entry = zip.CreateEntry($"{ContextField(transaction[i], "action")}-{transaction[i].Id}.json").Open())
            {
                JsonSerializer.Serialize(entry, transaction[i], indented);
            }
            await hub.Clients.Group(email).SendAsync(HubMethods.DOWNLOAD_PROGRESS_NOTIFICATION_METHOD, (i + 1) * 100.0 / transaction.Count);
        }
    }
    return new FileNameObj { Url = "downloads/" + fileName };
});

app.Run();

/// <summary>
/// Routes download progress to the connections registered under an email.
/// </summary>
public class NotificationsHub : Hub
{
    public Task SetUserCredentials(string email)
    {
        return Groups.AddToGroupAsync(Context.ConnectionId, email);
    }
}

public partial class Program
{
}
