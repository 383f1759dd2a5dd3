// Stand-in for the game's server (not the real server): the account routes (register, login,
// ping, user data, info, profile, balance, bonuses, e-mail change and confirmation).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class StandInServer
    {
        private readonly Random random = new Random();
        private long lastUserId;
        private long lastBonusId;

        private void AddAccountRoutes()
        {
            Route("POST", "/v2/user.json", Register);
            Route("POST", "/v2/user/login.json", Login);
            Route("GET", "/ping.json", Ping);
            Route("GET", "/v2/user/data.json", GetUserData, true);
            Route("GET", "/v2/user/info.json", GetUserInfo, true);
            Route("GET", "/v2/user/profile.json", GetUserProfile, true);
            Route("GET", "/v2/user/balance.json", GetBalance, true);
            Route("GET", "/v3/bonus.json", GetBonuses, true);
            Route("POST", "/v2/user/email.json", ChangeEmail, true);
            Route("POST", "/v2/user/email/confirm.json", ConfirmEmail, true);
        }

        /// <summary>
        /// The lock that every request runs under; hold it to change state while the client may
        /// be sending.
        /// </summary>
        public object Sync
        {
            get { return sync; }
        }

        private string NewPassword()
        {
            const string chars = "abcdefghijkmnpqrstuvwxyz23456789";
            var password = new char[8];
            for (int i = 0; i < password.Length; i++)
            {
                password[i] = chars[random.Next(chars.Length)];
            }
            return new string(password);
        }

        // POST /v2/user.json: login (may be ""), password, contact + contact_type, udid, r,
        // transaction_id or track_id, tr[...], ad_id. Adds an account: the given login or a
        // generated one ("u" and a number), the given password or a generated one, a new fast-login
        // key, the start balances in Currency and every bonus offer as an available bonus. Replies
        // AuthData and opens a session.
        private ServerReply Register(ServerRequest request)
        {
            string email = request.Get("contact_type") == "email" ? request.Get("contact") : string.Empty;
            if (email.Length > 0 && Users.Any(u => SameEmail(u, email)))
            {
                return Error("user__contact_exists", "Этот e-mail уже зарегистрирован");
            }
            string login = request.Get("login");
            if (login.Length > 0 && Users.Any(u => u.Login == login))
            {
                return Error("user__login_exists", "Этот логин уже занят");
            }

            long id = ++lastUserId;
            string password = request.Get("password");
            var user = new ServerUser
            {
                Id = id,
                Udid = request.Get("udid"),
                Login = login.Length > 0 ? login : "u" + (100000 + id),
                Password = password.Length > 0 ? password : NewPassword(),
                FastKey = Guid.NewGuid().ToString("N"),
                Email = email.Length > 0 ? email : null,
                RegDate = DateTime.UtcNow,
                Currency = Currency,
                RealBalance = StartRealBalance,
                FunBalance = StartFunBalance,
                Referrer = request.Get("r"),
                TransactionId = request.Get("transaction_id"),
                TrackId = request.Get("track_id"),
                AdId = request.Get("ad_id")
            };
            foreach (BonusOffer offer in BonusOffers)
            {
                user.Bonuses.Add(new UserBonus
                {
                    Id = (++lastBonusId).ToString(),
                    SysName = offer.SysName,
                    Name = offer.Name,
                    Sum = offer.Sum,
                    MinDepSum = offer.MinDepSum,
                    MaxDepSum = offer.MaxDepSum,
                    Priority = offer.Priority,
                    LeftSeconds = offer.LeftSeconds
                });
            }
            Users.Add(user);
            foreach (KeyValuePair<string, string> param in request.Params)
            {
                if (param.Key.StartsWith("tr[") && param.Key.EndsWith("]") && param.Key.Length > 4)
                {
                    user.Tr[param.Key.Substring(3, param.Key.Length - 4)] = param.Value;
                }
            }
            return WithSession(Data(Auth(user)), user);
        }

        // POST /v2/user/login.json: fkey + login (fast login), or password + email or udid.
        // A refused password login answers user__login_invalid_login with data.email of the
        // account that the identity names (the data part only when it has one).
        private ServerReply Login(ServerRequest request)
        {
            string fastKey = request.Get("fkey");
            if (fastKey.Length > 0)
            {
                ServerUser byKey = Users.FirstOrDefault(u => u.FastKey == fastKey && u.Login == request.Get("login"));
                if (byKey == null)
                {
                    return Error("user__login_invalid_fkey", "Ключ входа устарел, войдите заново");
                }
                return WithSession(Data(Auth(byKey)), byKey);
            }

            string email = request.Get("email");
            string udid = request.Get("udid");
            List<ServerUser> named = email.Length > 0
                ? Users.Where(u => SameEmail(u, email)).ToList()
                : Users.Where(u => udid.Length > 0 && u.Udid == udid).ToList();

            string password = request.Get("password");
            ServerUser user = named.LastOrDefault(u => password.Length > 0 && u.Password == password);
            if (user == null)
            {
                ServerUser known = named.LastOrDefault();
                return Error("user__login_invalid_login", "Неверный логин или пароль", known != null && known.Email != null ? new { email = known.Email } : null);
            }
            return WithSession(Data(Auth(user)), user);
        }

        // GET /ping.json (no session).
        private ServerReply Ping(ServerRequest request)
        {
            return Data(new { pong = true, version = Version });
        }

        // GET /v2/user/data.json: UserData; flag 1 once first and last name are filled.
        private ServerReply GetUserData(ServerRequest request)
        {
            ServerUser user = request.User;
            bool filled = !string.IsNullOrEmpty(user.FirstName) && !string.IsNullOrEmpty(user.LastName);
            return Data(new
            {
                flag = filled ? 1 : 0,
                data = new
                {
                    last_name = user.LastName,
                    first_name = user.FirstName,
                    middle_name = user.MiddleName,
                    sex = user.Sex,
                    b_dt = user.BirthDate,
                    country = user.Country,
                    city = user.City,
                    address = user.Address,
                    zip_code = user.ZipCode,
                    mobile = user.Mobile,
                    goodtime = user.GoodTime
                }
            });
        }

        // GET /v2/user/info.json: UserInfoData.
        private ServerReply GetUserInfo(ServerRequest request)
        {
            ServerUser user = request.User;
            ServerLevel level = LevelOf(user);
            UserBonus current = TopBonus(user);
            return Data(new
            {
                id = user.Id,
                profile = Profile(user),
                account = Account(user),
                level = new
                {
                    name = level.Name,
                    sysname = level.SysName,
                    points = level.MinExp,
                    max_points = level.MaxExp,
                    max_bet = level.MaxBet,
                    bonus = level.Bonus,
                    level_number = level.Number,
                    exp = user.Exp
                },
                bonus = new
                {
                    id = current != null ? current.Id : string.Empty,
                    count = user.Bonuses.Count(b => b.Obtained),
                    current_bonus = current != null ? BonusJson(current) : null
                }
            });
        }

        // GET /v2/user/profile.json: UserProfile.
        private ServerReply GetUserProfile(ServerRequest request)
        {
            return Data(Profile(request.User));
        }

        // GET /v2/user/balance.json: BalanceData.
        private ServerReply GetBalance(ServerRequest request)
        {
            return Data(new { account = Account(request.User) });
        }

        // GET /v3/bonus.json: BonusData, each list by priority.
        private ServerReply GetBonuses(ServerRequest request)
        {
            IEnumerable<UserBonus> bonuses = request.User.Bonuses.OrderByDescending(b => b.Priority);
            return Data(new
            {
                obtained = bonuses.Where(b => b.Obtained).Select(BonusJson).ToList(),
                available = bonuses.Where(b => !b.Obtained).Select(BonusJson).ToList()
            });
        }

        // POST /v2/user/email.json: email. Gives the account this e-mail, not yet confirmed. Replies
        // ChangeEmailResponse.
        private ServerReply ChangeEmail(ServerRequest request)
        {
            string email = request.Get("email").Trim();
            if (!email.Contains("@"))
            {
                return Error("user__email_invalid", "Неверный e-mail");
            }
            if (Users.Any(u => u != request.User && SameEmail(u, email)))
            {
                return Error("user__contact_exists", "Этот e-mail уже зарегистрирован");
            }
            request.User.Email = email;
            request.User.EmailConfirmed = false;
            return Data(new { email = email });
        }

        // POST /v2/user/email/confirm.json: sends the confirmation mail to the account's e-mail (the
        // stand-in sends none: a test confirms it by setting EmailConfirmed).
        private ServerReply ConfirmEmail(ServerRequest request)
        {
            ServerUser user = request.User;
            if (string.IsNullOrEmpty(user.Email))
            {
                return Error("user__email_required", "Укажите e-mail");
            }
            if (user.EmailConfirmed)
            {
                return Error("user__email_confirmed", "E-mail уже подтверждён");
            }
            return Data(new { });
        }

        // ---- Reply parts ----

        private static bool SameEmail(ServerUser user, string email)
        {
            return string.Equals(user.Email, email, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The bonus the user plays for: his obtained one of the highest priority, or null.
        /// </summary>
        private static UserBonus TopBonus(ServerUser user)
        {
            return user.Bonuses.Where(b => b.Obtained).OrderByDescending(b => b.Priority).FirstOrDefault();
        }

        private static object Auth(ServerUser user)
        {
            return new { login = user.Login, email = user.Email, fkey = user.FastKey };
        }

        private object Profile(ServerUser user)
        {
            return new
            {
                login = user.Login,
                site = Site,
                sitegroup = SiteGroup,
                fakename = user.Login,
                avatar = string.Empty,
                reg_dt = UnixTime(user.RegDate),
                segment = 0,
                contact = new
                {
                    mobile = user.Mobile,
                    email = user.Email,
                    default_contact_type = "email",
                    email_is_confirmed = user.EmailConfirmed,
                    mobile_is_confirmed = false,
                    is_mailru_email = user.Email != null && user.Email.EndsWith("@mail.ru", StringComparison.OrdinalIgnoreCase),
                    all_mobiles = user.Mobiles
                }
            };
        }

        private object Account(ServerUser user)
        {
            string symbol;
            CurrencySymbols.TryGetValue(user.Currency, out symbol);
            return new
            {
                mode = user.Mode,
                balance_main = user.RealBalance,
                balance_fun = user.FunBalance,
                balance_actual = user.ActualBalance,
                balance_points = user.Points,
                currency = new { symbol = symbol ?? user.Currency, format = "0.00", code = user.Currency }
            };
        }

        private ServerLevel LevelOf(ServerUser user)
        {
            ServerLevel level = Levels[0];
            foreach (ServerLevel step in Levels)
            {
                if (user.Exp >= step.MinExp)
                {
                    level = step;
                }
            }
            return level;
        }

        private static object BonusJson(UserBonus bonus)
        {
            return new
            {
                id = bonus.Id,
                sysname = bonus.SysName,
                name = bonus.Name,
                sum = bonus.Sum,
                min_dep_sum = bonus.MinDepSum,
                max_dep_sum = bonus.MaxDepSum,
                bonus_popup_sum = bonus.Sum.ToString(System.Globalization.CultureInfo.InvariantCulture),
                priority = bonus.Priority,
                left_seconds = bonus.LeftSeconds
            };
        }
    }
}
