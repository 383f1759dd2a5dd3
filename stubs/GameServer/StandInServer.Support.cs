// Stand-in for the game's server (not the real server): the settings and support routes (personal
// data, install referrer and transaction id, support subjects and messages, the operator chat).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace GameServer
{
    /// <summary>
    /// A message sent through the support form.
    /// </summary>
    public class SupportMessage
    {
        public long UserId;
        public string Name;
        public string Email;
        public string Subject;
        public string Text;
        public DateTime Date;
    }

    /// <summary>
    /// One message of a user's chat with the operator: Direction 1 from the operator, 2 from the
    /// user; Type "message", "hold" (the operator asks to wait) or "closed" (the operator ended it).
    /// </summary>
    public class ChatMessage
    {
        public long Id;
        public long UserId;
        public string Text;
        public string Type;
        public int Direction;
        public long CreatedAt;
    }

    public partial class StandInServer
    {
        private long lastChatMessageId;

        /// <summary>
        /// The subjects the support form offers (/support/settings.json).
        /// </summary>
        public List<string> SupportSubjects { get; } = new List<string>
        {
            "Вопрос администрации сайта",
            "Вопрос технической службе поддержки"
        };

        /// <summary>
        /// Whether the chat service takes messages; when false, sending one answers an error.
        /// </summary>
        public bool ChatAvailable { get; set; } = true;

        /// <summary>
        /// Every support message received, oldest first.
        /// </summary>
        public readonly List<SupportMessage> SupportMessages = new List<SupportMessage>();

        /// <summary>
        /// Every chat message of every user, oldest first (ids grow).
        /// </summary>
        public readonly List<ChatMessage> ChatMessages = new List<ChatMessage>();

        private void AddSupportRoutes()
        {
            Route("POST", "/v2/user/data.json", SetUserData, true);
            Route("POST", "/v2/user/referrer.json", ChangeReferrer, true);
            Route("POST", "/v2/user/transaction.json", ChangeTransactionId, true);
            Route("GET", "/support/settings.json", GetSupportSettings, true);
            Route("POST", "/support/message.json", SendSupportMessage, true);
            Route("POST", "/livetex/message.json", SendChatMessage, true);
            Route("GET", "/livetex/messages.json", GetChatMessages, true);
        }

        /// <summary>
        /// The operator writes to the user (as the chat service's operator console would); the
        /// user's next poll gets it.
        /// </summary>
        public ChatMessage OperatorSays(ServerUser user, string text, string type = "message")
        {
            lock (sync)
            {
                return AddChatMessage(user, text, type, 1);
            }
        }

        private ChatMessage AddChatMessage(ServerUser user, string text, string type, int direction)
        {
            var message = new ChatMessage
            {
                Id = ++lastChatMessageId,
                UserId = user.Id,
                Text = text,
                Type = type,
                Direction = direction,
                CreatedAt = DateTimeOffset.UtcNow.ToUnixTimeSeconds()
            };
            ChatMessages.Add(message);
            return message;
        }

        // POST /v2/user/data.json: every personal field (unset = ""). The mobile, when given, must be
        // 7 and ten digits, the sex "0" or "1" and the birth date yyyy-MM-dd; otherwise a validation
        // error names the field and nothing is stored.
        private ServerReply SetUserData(ServerRequest request)
        {
            var invalid = new Dictionary<string, object>();
            string mobile = request.Get("mobile");
            if (mobile.Length > 0 && !Regex.IsMatch(mobile, "^7[0-9]{10}$"))
            {
                invalid["mobile"] = new { sysname = "user__mobile_invalid", message = "Неверный номер телефона" };
            }
            string sex = request.Get("sex");
            if (sex.Length > 0 && sex != "0" && sex != "1")
            {
                invalid["sex"] = new { sysname = "user__sex_invalid", message = "Неверно указан пол" };
            }
            string birthDate = request.Get("b_dt");
            DateTime parsed;
            if (birthDate.Length > 0 && !DateTime.TryParseExact(birthDate, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
            {
                invalid["b_dt"] = new { sysname = "user__birth_date_invalid", message = "Неверная дата рождения" };
            }
            if (invalid.Count > 0)
            {
                return Json(new { error = new { validation = invalid }, ttl = 0, state = 400 });
            }

            ServerUser user = request.User;
            user.LastName = request.Get("last_name");
            user.FirstName = request.Get("first_name");
            user.MiddleName = request.Get("middle_name");
            user.Sex = sex.Length > 0 ? sex : null;
            user.BirthDate = birthDate.Length > 0 ? birthDate : null;
            user.Country = request.Get("country");
            user.City = request.Get("city");
            user.Address = request.Get("address");
            user.ZipCode = request.Get("zip_code");
            user.Mobile = mobile;
            user.GoodTime = request.Get("goodtime");
            if (mobile.Length > 0 && !user.Mobiles.Contains(mobile))
            {
                user.Mobiles.Add(mobile);
            }
            return Data(new { });
        }

        // POST /v2/user/referrer.json: r (the install referrer) or track_id.
        private ServerReply ChangeReferrer(ServerRequest request)
        {
            if (request.Params.ContainsKey("track_id"))
            {
                request.User.TrackId = request.Get("track_id");
            }
            else
            {
                request.User.Referrer = request.Get("r");
            }
            return Data(new { });
        }

        // POST /v2/user/transaction.json: transaction_id.
        private ServerReply ChangeTransactionId(ServerRequest request)
        {
            request.User.TransactionId = request.Get("transaction_id");
            return Data(new { });
        }

        // GET /support/settings.json: SupportSettingsResponse.
        private ServerReply GetSupportSettings(ServerRequest request)
        {
            return Data(new { subject = SupportSubjects });
        }

        // POST /support/message.json: name, email (the reply address), subject, text; all needed.
        private ServerReply SendSupportMessage(ServerRequest request)
        {
            foreach (string field in new[] { "name", "email", "subject", "text" })
            {
                if (request.Get(field).Trim().Length == 0)
                {
                    return Error("support__" + field + "_required", "Заполните все поля");
                }
            }
            SupportMessages.Add(new SupportMessage
            {
                UserId = request.User.Id,
                Name = request.Get("name"),
                Email = request.Get("email"),
                Subject = request.Get("subject"),
                Text = request.Get("text"),
                Date = DateTime.UtcNow
            });
            return Data(new { });
        }

        // POST /livetex/message.json: text. Replies the stored message's id and time.
        private ServerReply SendChatMessage(ServerRequest request)
        {
            if (!ChatAvailable)
            {
                return Error("livetex__unavailable", "Чат недоступен", null, 503);
            }
            string text = request.Get("text");
            if (text.Trim().Length == 0)
            {
                return Error("livetex__text_required", "Введите сообщение");
            }
            ChatMessage message = AddChatMessage(request.User, text, "message", 2);
            return Data(new { id = message.Id, created_at = message.CreatedAt, success = true });
        }

        // GET /livetex/messages.json?from_id=: the user's messages with a greater id, oldest first.
        private ServerReply GetChatMessages(ServerRequest request)
        {
            long fromId;
            long.TryParse(request.Get("from_id"), NumberStyles.Integer, CultureInfo.InvariantCulture, out fromId);
            ServerUser user = request.User;
            return Data(new
            {
                messages = ChatMessages.Where(m => m.UserId == user.Id && m.Id > fromId).Select(m => new
                {
                    id = m.Id,
                    uid = user.Id,
                    text = m.Text,
                    type = m.Type,
                    direction = m.Direction,
                    created_at = m.CreatedAt
                }).ToList()
            });
        }
    }
}
