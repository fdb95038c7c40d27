// Stand-in for the vendor's web servers (pump catalogue, document search)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
{
    builder.WebHost.UseUrls("http://127.0.0.1:5080");
}

// data/ beside the content root (the project folder under `dotnet run`), else the project's data/ this was built from.
var dataFolder = Path.Combine(builder.Environment.ContentRootPath, "data");
if (!Directory.Exists(dataFolder))
{
    dataFolder = typeof(Document).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(x => x.Key == "DataFolder").Value;
}

var app = builder.Build();
var jsonOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web);
string DataFile(string name) => Path.Combine(dataFolder, name);
string BaseUrl(HttpRequest request) => $"{request.Scheme}://{request.Host}";
List<Document> Documents() => JsonSerializer.Deserialize<List<Document>>(File.ReadAllText(DataFile("documents.json")), jsonOptions);
// The one document portal served; requests for another portal are not found.
const string Portal = "2025044";

// Pump catalogue: Last-Modified is the sortiment file's last-write time, so touching the file offers a newer catalogue.
app.MapGet("/uploads/tx_pumpexchange/1.0/sortiment.json", () =>
{
    var path = DataFile("sortiment.json");
    return Results.File(path, "application/json", lastModified: new DateTimeOffset(File.GetLastWriteTimeUtc(path)));
});

app.MapGet("/uploads/tx_pumpexchange/1.0/exchange_{market}.json", (string market) =>
{
    using var sortiment = JsonDocument.Parse(File.ReadAllText(DataFile("sortiment.json")));
    var listed = sortiment.RootElement.GetProperty("Markets").EnumerateArray()
        .Any(x => string.Equals(x.GetProperty("Key").GetString(), market, StringComparison.OrdinalIgnoreCase));
    var path = DataFile($"exchange_{market.ToLowerInvariant()}.json");
    return listed && File.Exists(path) ? Results.File(path, "application/json") : Results.NotFound();
});

// Document search: each posted filters[] value is either a known filter id (all selected groups must match,
// any id within a group) or typed text (case-insensitive substring of the name or description).
app.MapPost("/service/json/portal/search", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    if (form["portal"] != Portal)
    {
        return Results.NotFound();
    }
    var documents = Documents();
    var known = documents.SelectMany(x => x.Filters()).GroupBy(x => x.Id, StringComparer.OrdinalIgnoreCase)
        .ToDictionary(x => x.Key, x => x.First(), StringComparer.OrdinalIgnoreCase);
    var posted = form["filters[]"].Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()).ToList();
    var selectedGroups = posted.Where(known.ContainsKey).GroupBy(x => known[x].Group).ToList();
    var texts = posted.Where(x => !known.ContainsKey(x)).ToList();

    var hits = documents.Where(d =>
        texts.All(t => d.Name.Contains(t, StringComparison.OrdinalIgnoreCase) || (d.Description ?? "").Contains(t, StringComparison.OrdinalIgnoreCase))
        && selectedGroups.All(g => d.Filters().Any(f => g.Contains(f.Id, StringComparer.OrdinalIgnoreCase)))).ToList();

    var baseUrl = BaseUrl(request);
    return Results.Json(new
    {
        resultType = "CONTENT_BY_TYPE",
        groups = hits.GroupBy(x => x.Type).Select(g => new
        {
            type = g.Key,
            catalogs = g.Select(d => new
            {
                typeName = d.Type,
                name = d.Name,
                mediumUrl = $"{baseUrl}/img/{d.Image}",
                downloadUrl = $"{baseUrl}/pdf/{d.File}?download=true"
            })
        }),
        filters = hits.SelectMany(x => x.Filters()).GroupBy(x => x.Id).Select(x => x.First())
    });
});

app.MapGet("/service/json/catalog/details", (string catalog, HttpRequest request) =>
{
    var document = request.Query["portal"] == Portal ? Documents().FirstOrDefault(x => x.CatalogId?.ToString() == catalog) : null;
    return document == null
        ? Results.NotFound()
        : Results.Json(new { catalogId = document.CatalogId, name = document.Name, catalogDownloadUrl = $"{BaseUrl(request)}/pdf/{document.File}?catalog={catalog}" });
});

// A one-page PDF naming the document (a download link, with a query, redirects to the file's own address),
// and the same small preview picture for every listed image.
app.MapGet("/pdf/{file}", (string file, HttpRequest request) =>
{
    var document = Documents().FirstOrDefault(x => x.File == file);
    if (document == null)
    {
        return Results.NotFound();
    }
    if (request.QueryString.HasValue)
    {
        return Results.Redirect($"/pdf/{file}");
    }

    var pdf = $"%PDF-1.4\n% {document.Name}\n1 0 obj<</Type/Catalog/Pages 2 0 R>>endobj\n"
        + "2 0 obj<</Type/Pages/Kids[3 0 R]/Count 1>>endobj\n3 0 obj<</Type/Page/Parent 2 0 R/MediaBox[0 0 595 842]>>endobj\n"
        + "trailer<</Root 1 0 R>>\n%%EOF\n";
    return Results.Bytes(Encoding.UTF8.GetBytes(pdf), "application/pdf");
});

app.MapGet("/img/{file}", (string file) =>
    Documents().Any(x => x.Image == file) ? Results.File(DataFile("preview.png"), "image/png") : Results.NotFound());

app.Run();

public record Filter(string Id, string Name, string Group)
{
    public string DisplayText => Name;
}

public record Document(string Name, string Description, string Type, string Brand, string Category, string Language, long? CatalogId, string Image, string File)
{
    public IEnumerable<Filter> Filters()
    {
        yield return new Filter($"brand_{Slug(Brand)}", Brand, "brands");
        yield return new Filter($"type_{Slug(Type)}", Type, "types");
        yield return new Filter($"category_{Slug(Category)}", Category, "categories");
        yield return new Filter($"lang_{Slug(Language)}", Language, "langs");
        if (CatalogId != null)
        {
            yield return new Filter($"catalog_{CatalogId}", Name, "catalogs");
        }
    }

    private static string Slug(string text) => new string(text.ToLowerInvariant().Select(c => char.IsLetterOrDigit(c) ? c : '-').ToArray());
}
