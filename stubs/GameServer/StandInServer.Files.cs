// Stand-in for the game's server (not the real server): the static files of the file domain
// (F_URL) and the start's time file, made from the server's settings. The bonus descriptions give
// each offer its popup's image (a blank image that the server serves) and each control its anchors.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GameServer
{
    public partial class StandInServer
    {
        public const string RealModeKey = "jaltavel_3x5";

        // A blank (transparent) 1x1 PNG.
        private const string BlankImage = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=";

        private void AddFileRoutes()
        {
            FileRoute("/slt/application\\.dat", TimeFile);
            FileRoute("/mobile/ping\\.txt", request => Text("pong"));
            FileRoute("/mobile/properties/v2/[^/]*_[^/]*\\.properties", PropertiesFile);
            FileRoute("/mobile/localization/v2/terms_[^/]*\\.csv", request => Text(Csv(Terms), "text/csv; charset=utf-8"));
            FileRoute("/mobile/localization/u/[^/]*_localization_[^/]*\\.csv", request => Text(Csv(Texts), "text/csv; charset=utf-8"));
            FileRoute("/mobile/bonus/bonus_all_info\\.json", BonusInfoFile);
            FileRoute("/mobile/bonus/images/[^/]*\\.png", request => new ServerReply { ContentType = "image/png", Body = Convert.FromBase64String(BlankImage) });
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

        // BonusList: one item per bonus offer, each popup section with one variant: the header at
        // the top, the text below it, the button at the bottom.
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
                    image = Url + "/mobile/bonus/images/" + offer.SysName + ".png",
                    header = Controls(offer.HeaderKey, 0.1f, 0.9f, 0.75f, 0.95f),
                    main_text = Controls(offer.TextKey, 0.1f, 0.9f, 0.35f, 0.7f),
                    central_text = empty,
                    additional_text = empty,
                    additional_second_text = empty,
                    get_button = Controls(offer.ButtonKey, 0.3f, 0.7f, 0.05f, 0.25f)
                }).ToList()
            });
        }

        // A section with one control showing the key's text, in the prefab's size, anchored at
        // these fractions of the popup.
        private static object[] Controls(string key, float left, float right, float bottom, float top)
        {
            return string.IsNullOrEmpty(key) ? new object[0] : new object[]
            {
                new { text = key, size = 0, anchor = new { left = left, right = right, bottom = bottom, top = top } }
            };
        }
    }
}
