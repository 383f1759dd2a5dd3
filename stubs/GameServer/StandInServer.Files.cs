// Stand-in for the game's server (not the real server): the static files of the file domain
// (F_URL) and the start's time file, made from the server's settings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GameServer
{
    public partial class StandInServer
    {
        public const string RealModeKey = "jaltavel_3x5";

        private void AddFileRoutes()
        {
            FileRoute("/slt/application\\.dat", TimeFile);
            FileRoute("/mobile/ping\\.txt", request => Text("pong"));
            FileRoute("/mobile/properties/v2/[^/]*_[^/]*\\.properties", PropertiesFile);
            FileRoute("/mobile/localization/v2/terms_[^/]*\\.csv", request => Text(Csv(Terms), "text/csv; charset=utf-8"));
            FileRoute("/mobile/localization/u/[^/]*_localization_[^/]*\\.csv", request => Text(Csv(Texts), "text/csv; charset=utf-8"));
            FileRoute("/mobile/bonus/bonus_all_info\\.json", BonusInfoFile);
        }

        // The server time; with TimeFileHoldsKey also the real-mode key (the client looks for the
        // key as a substring).
        private ServerReply TimeFile(ServerRequest request)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            return Text(TimeFileHoldsKey
                ? string.Format("{{\"time\":{0},\"{1}\":1}}", now, RealModeKey)
                : string.Format("{{\"time\":{0}}}", now));
        }

        // "key=value" lines.
        private ServerReply PropertiesFile(ServerRequest request)
        {
            var text = new StringBuilder();
            foreach (KeyValuePair<string, string> property in Properties)
            {
                text.Append(property.Key).Append('=').Append(property.Value).Append('\n');
            }
            return Text(text.ToString());
        }

        // NGUI's localization CSV: "KEY,<languages>" then a row per key.
        private string Csv(Dictionary<string, string[]> texts)
        {
            var csv = new StringBuilder();
            csv.Append("KEY");
            foreach (string language in Languages)
            {
                csv.Append(',').Append(CsvField(language));
            }
            csv.Append('\n');
            foreach (KeyValuePair<string, string[]> row in texts)
            {
                csv.Append(CsvField(row.Key));
                for (int i = 0; i < Languages.Count; i++)
                {
                    csv.Append(',').Append(CsvField(i < row.Value.Length ? row.Value[i] : string.Empty));
                }
                csv.Append('\n');
            }
            return csv.ToString();
        }

        private static string CsvField(string value)
        {
            if (value.IndexOfAny(new[] { ',', '"', '\n', '\r' }) < 0)
            {
                return value;
            }
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        // BonusList: one item per bonus offer, each popup section with one variant.
        private ServerReply BonusInfoFile(ServerRequest request)
        {
            var empty = new object[0];
            return Json(new
            {
                items = BonusOffers.Select(offer => new
                {
                    sysname = offer.SysName,
                    payment_type = offer.PaymentType,
                    sum = offer.Sum,
                    game_hall = offer.GameHall,
                    header = Controls(offer.HeaderKey),
                    main_text = Controls(offer.TextKey),
                    central_text = empty,
                    additional_text = empty,
                    additional_second_text = empty,
                    get_button = Controls(offer.ButtonKey)
                }).ToList()
            });
        }

        // A section with one control showing the key's text, in the prefab's size and layout.
        private static object[] Controls(string key)
        {
            return string.IsNullOrEmpty(key) ? new object[0] : new object[] { new { text = key, size = 0 } };
        }
    }
}
