// Stands in for two outside servers the program calls and that can't be reached from these machines:
// - the SMS gateway that SMSHelper.SendSMS posts its XML "usareq" to (https://micro.taulite.co.za/api/sms/http2sms/client);
//   it sends nothing, it appends the number and the text to a log file (setting SmsLog);
// - the Metermo meter platform of AlralixServices (CommonURLs.baseUrl): "token" and the three list endpoints
//   data/Meter/ListMeters, data/MeterIssue/ListMeterIssues and data/MeterReading/ListMeterReadings, answered
//   from a JSON data file (setting DataFile) loaded at start.
using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace CynoTix.Stubs.ExternalServers
{
    public static class ExternalServers
    {
        private const string DateFormat = "yyyy-MM-ddTHH:mm:ss";

        public static void Main(string[] args)
        {
            Create(args).Run();
        }

        /// <summary>
        /// Builds the stand-in; relative SmsLog and DataFile paths are taken from the content root.
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            var config = app.Configuration;
            string smsLog = Path.Combine(app.Environment.ContentRootPath, config["SmsLog"] ?? "sms-messages.log");
            var data = Load(Path.Combine(app.Environment.ContentRootPath, config["DataFile"] ?? "meter-platform-data.json"));
            var tokens = new ConcurrentDictionary<string, bool>();
            var logLock = new object();

            // The program's usareq carries placeholder attribute values ("<SMS_NODE>") that are not
            // well-formed XML, so the two elements are read by pattern, as the gateway's parser would find them.
            app.MapPost("/api/sms/http2sms/client", async (HttpRequest request) =>
            {
                string body = await new StreamReader(request.Body).ReadToEndAsync();
                string number = Element(body, "b_number");
                if (string.IsNullOrWhiteSpace(number))
                {
                    return Results.BadRequest();
                }
                string message = Element(body, "message") ?? string.Empty;
                lock (logLock)
                {
                    File.AppendAllText(smsLog, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss}\t{number}\t{message.ReplaceLineEndings(" ")}{Environment.NewLine}");
                }
                return Results.Ok();
            });

            app.MapPost("/token", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                if (form["username"] != config["MeterPlatform:Username"] || form["password"] != config["MeterPlatform:Password"]
                    || form["grant_type"] != "password")
                {
                    return Results.BadRequest(new { error = "invalid_grant" });
                }
                string token = Guid.NewGuid().ToString("N");
                tokens[token] = true;
                return Results.Json(new { access_token = token, token_type = "bearer", expires_in = 86399 });
            });

            MapList(app, "/data/Meter/ListMeters", data["Meters"].AsArray(), "LastReadingDate", tokens);
            MapList(app, "/data/MeterIssue/ListMeterIssues", data["MeterIssues"].AsArray(), "DateTimeStamp", tokens);
            MapList(app, "/data/MeterReading/ListMeterReadings", data["MeterReadings"].AsArray(), "DateTimeStamp", tokens);
            return app;
        }

        private static string Element(string xml, string name)
        {
            var match = Regex.Match(xml, $"<{name}>(.*?)</{name}>", RegexOptions.Singleline);
            return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
        }

        /// <summary>
        /// Answers {Entities, TotalCount, TotalAvailableCount}: the entities whose dateField lies within the
        /// filters' DateFrom..DateTo (days, inclusive), ordered by the "orderby" property when they have it,
        /// then the asked page ("page" from 1; all when "pagesize" is empty).
        /// </summary>
        private static void MapList(WebApplication app, string path, JsonArray entities, string dateField, ConcurrentDictionary<string, bool> tokens)
        {
            app.MapGet(path, (HttpRequest request) =>
            {
                string auth = request.Headers.Authorization.ToString();
                if (!auth.StartsWith("Bearer ") || !tokens.ContainsKey(auth.Substring(7)))
                {
                    return Results.Unauthorized();
                }
                var filters = new Dictionary<string, string>();
                foreach (var filter in request.Query["filters"].ToString().Split('~'))
                {
                    var pair = filter.Split('=', 2);
                    if (pair.Length == 2)
                    {
                        filters[pair[0]] = pair[1];
                    }
                }
                IEnumerable<JsonNode> list = entities;
                if (DateTime.TryParse(filters.GetValueOrDefault("DateFrom"), CultureInfo.InvariantCulture, out var from))
                {
                    list = list.Where(e => Date(e[dateField]) >= from.Date);
                }
                if (DateTime.TryParse(filters.GetValueOrDefault("DateTo"), CultureInfo.InvariantCulture, out var to))
                {
                    list = list.Where(e => Date(e[dateField]) < to.Date.AddDays(1));
                }
                string orderBy = request.Query["orderby"];
                if (!string.IsNullOrEmpty(orderBy))
                {
                    list = request.Query["direction"].ToString().StartsWith("desc")
                        ? list.OrderByDescending(e => Key(e[orderBy]), Comparer<object>.Default)
                        : list.OrderBy(e => Key(e[orderBy]), Comparer<object>.Default);
                }
                var found = list.ToList();
                var page = found;
                if (int.TryParse(request.Query["pagesize"], out int size) && size > 0)
                {
                    int number = int.TryParse(request.Query["page"], out int p) && p > 0 ? p : 1;
                    page = found.Skip((number - 1) * size).Take(size).ToList();
                }
                var answer = new JsonObject
                {
                    ["Entities"] = new JsonArray(page.Select(e => e.DeepClone()).ToArray()),
                    ["TotalCount"] = found.Count,
                    ["TotalAvailableCount"] = entities.Count
                };
                return Results.Text(answer.ToJsonString(), "application/json");
            });
        }

        private static DateTime? Date(JsonNode node)
        {
            return node is JsonValue value && value.TryGetValue(out string text)
                && DateTime.TryParseExact(text, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : null;
        }

        private static object Key(JsonNode node)
        {
            if (node is not JsonValue value)
            {
                return null;
            }
            return value.TryGetValue(out double number) ? number : value.ToString();
        }

        /// <summary>
        /// Loads {Meters, MeterIssues, MeterReadings}. Every date in the file is moved by the same whole
        /// number of days so that the newest one falls on today (UTC): the program asks for the past month, and
        /// the shipped data stays within it whatever day the stand-in starts.
        /// </summary>
        private static JsonObject Load(string file)
        {
            var data = JsonNode.Parse(File.ReadAllText(file)).AsObject();
            var dates = new List<(JsonObject Entity, string Name, DateTime Date)>();
            foreach (var list in data.Select(d => d.Value.AsArray()))
            {
                foreach (var entity in list.Select(e => e.AsObject()))
                {
                    foreach (var property in entity)
                    {
                        if (Date(property.Value) is DateTime date)
                        {
                            dates.Add((entity, property.Key, date));
                        }
                    }
                }
            }
            if (dates.Count > 0)
            {
                var shift = DateTime.UtcNow.Date - dates.Max(d => d.Date).Date;
                foreach (var (entity, name, date) in dates)
                {
                    entity[name] = (date + shift).ToString(DateFormat, CultureInfo.InvariantCulture);
                }
            }
            return data;
        }
    }
}
