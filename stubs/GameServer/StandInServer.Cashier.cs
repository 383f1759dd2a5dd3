// Stand-in for the game's server (not the real server): the cashier routes (payment methods, deposits
// by card, QIWI and mobile, withdrawals and their cancelling, the histories) and the payment
// provider's stand-in, a billing service whose pages answer unpaid unless a test paid. The cards of
// a user's paid card deposits are kept and offered for paying again (rebill_numbers); a payment
// with one of them goes to the payment page as well, which answers it the same way.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace GameServer
{
    /// <summary>
    /// Smallest and largest sum of one payment, in the account's currency, both allowed.
    /// </summary>
    public class SumRange
    {
        public double Min;
        public double Max;
    }

    /// <summary>
    /// A payment method of the cashier. It takes deposits when it has a DepositRange (paid through
    /// the provider at Action) and pays out when it has a CashoutRange.
    /// </summary>
    public class CashierMethod
    {
        public string SysName;
        public string Name;
        public SumRange DepositRange;
        public SumRange CashoutRange;
        // The caption of the number field (card or phone) and the phone prefixes it offers.
        public string NumberTitle;
        public Dictionary<string, string> NumberPrefix = new Dictionary<string, string>();

        public string Action
        {
            get { return DepositRange != null ? "/cashier/pay/" + SysName + ".json" : null; }
        }
    }

    /// <summary>
    /// A deposit or a withdrawal of one user. Deposit statuses: "new" (waiting for the payment),
    /// "fin" (paid and credited), "fail" (the provider declined it, BillingError says why).
    /// Withdrawal statuses: "new" (pending, the sum is held), "canceled" (the sum went back),
    /// "proc" (being paid), "fin" (paid).
    /// </summary>
    public class CashierOperation
    {
        public long Id;
        public long UserId;
        public bool IsDeposit;
        public string Method;
        public double Sum;
        public string Currency;
        public string Number;
        public string Cardholder;
        public string Status = "new";
        public string BillingError;
        public DateTime Date;
        public DateTime? ProcDate;
    }

    public partial class StandInServer
    {
        private long lastOperationId;

        /// <summary>
        /// The cashier's payment methods: "cc", "qiwi" and "mk" take deposits, "cc", "qiwi" and
        /// "sms" pay out.
        /// </summary>
        public List<CashierMethod> CashierMethods { get; } = new List<CashierMethod>
        {
            new CashierMethod
            {
                SysName = "cc", Name = "Банковская карта", NumberTitle = "Номер карты",
                DepositRange = new SumRange { Min = 100, Max = 15000 },
                CashoutRange = new SumRange { Min = 500, Max = 15000 }
            },
            new CashierMethod
            {
                SysName = "qiwi", Name = "QIWI Кошелёк", NumberTitle = "Номер кошелька",
                NumberPrefix = { { "7", "+7" } },
                DepositRange = new SumRange { Min = 100, Max = 15000 },
                CashoutRange = new SumRange { Min = 100, Max = 15000 }
            },
            new CashierMethod
            {
                SysName = "mk", Name = "Мобильный платёж", NumberTitle = "Номер телефона",
                NumberPrefix = { { "7", "+7" } },
                DepositRange = new SumRange { Min = 100, Max = 5000 }
            },
            new CashierMethod
            {
                SysName = "sms", Name = "Счёт мобильного телефона", NumberTitle = "Номер телефона",
                NumberPrefix = { { "7", "+7" } },
                CashoutRange = new SumRange { Min = 100, Max = 5000 }
            }
        };

        /// <summary>
        /// What the provider tells of a payment that was not paid when its page was opened.
        /// </summary>
        public string UnpaidMessage { get; set; } = "Платёж не оплачен";

        /// <summary>
        /// Every deposit and withdrawal, oldest first.
        /// </summary>
        public readonly List<CashierOperation> CashierOperations = new List<CashierOperation>();

        private void AddCashierRoutes()
        {
            Route("GET", "/cashier/settings.json", GetCashierSettings, true);
            Route("GET", "/cashier/setting.json", GetCashierSetting, true);
            foreach (CashierMethod method in CashierMethods.Where(m => m.DepositRange != null))
            {
                string sysName = method.SysName;
                Route("POST", method.Action, request => Deposit(request, sysName), true);
            }
            Route("POST", "/cashier/cashout.json", Withdraw, true);
            Route("DELETE", "/cashier/cashout.json", CancelWithdrawal, true);
            Route("GET", "/cashier/cashout.json", GetWithdrawals, true);
            Route("GET", "/cashier/fullhistory.json", GetFullHistory, true);
            Route("GET", "/cashier/history.json", GetHistory, true);
            FileRoute("/billing/pay/([0-9]+)", BillingPage);
        }

        /// <summary>
        /// Test hook (the provider's side, no client calls it): the player pays the deposit with
        /// this transaction id (a card deposit with this card); it is credited to the balance.
        /// </summary>
        public void PayForTest(long transId, string card = null)
        {
            lock (sync)
            {
                CashierOperation deposit = CashierOperations.FirstOrDefault(o => o.Id == transId && o.IsDeposit);
                if (deposit == null || deposit.Status != "new")
                {
                    throw new InvalidOperationException("No deposit waiting for payment: " + transId);
                }
                deposit.Status = "fin";
                deposit.ProcDate = DateTime.UtcNow;
                deposit.Number = card ?? deposit.Number;
                Users.First(u => u.Id == deposit.UserId).RealBalance += deposit.Sum;
            }
        }

        // GET /cashier/settings.json: every method's CashierSettingData by sysname.
        private ServerReply GetCashierSettings(ServerRequest request)
        {
            var settings = new Dictionary<string, object>();
            foreach (CashierMethod method in CashierMethods)
            {
                settings[method.SysName] = MethodSettings(request.User, method);
            }
            return Data(settings);
        }

        // GET /cashier/setting.json: sysname, currency -> one method's CashierSettingData.
        private ServerReply GetCashierSetting(ServerRequest request)
        {
            CashierMethod method = FindMethod(request.Get("sysname"));
            if (method == null)
            {
                return Error("cashier__method_not_found", "Нет такого способа оплаты");
            }
            return Data(MethodSettings(request.User, method));
        }

        // POST /cashier/pay/{sysname}.json: sum, currency, and card (a saved card) or number +
        // save_number. Records a deposit waiting for its payment. A card pays on the provider's
        // page (goto); QIWI and mobile payments are confirmed by the provider when paid.
        private ServerReply Deposit(ServerRequest request, string sysName)
        {
            ServerUser user = request.User;
            CashierMethod method = FindMethod(sysName);
            ServerReply refused = CheckCurrency(request, user);
            if (refused != null)
            {
                return refused;
            }
            int sum = request.GetInt("sum");
            if (sum < method.DepositRange.Min || sum > method.DepositRange.Max)
            {
                return Refused("sum", "cashier__sum_out_of_range", string.Format(CultureInfo.InvariantCulture,
                    "Сумма пополнения должна быть от {0} до {1}", method.DepositRange.Min, method.DepositRange.Max));
            }

            string number = sysName == "cc" ? request.Get("card") : Digits(request.Get("number"));
            if (sysName != "cc")
            {
                if (number.Length < 10)
                {
                    return Refused("number", "cashier__number_invalid", "Укажите номер телефона");
                }
                if (request.Get("save_number") == "1" && !user.Mobiles.Contains(number))
                {
                    user.Mobiles.Add(number);
                }
            }

            CashierOperation deposit = NewOperation(user, true, sysName, sum, number);
            string link = sysName == "cc" ? Url + "/billing/pay/" + deposit.Id : string.Empty;
            return Data(new { status = deposit.Status, @goto = link, trans_id = deposit.Id });
        }

        // GET /billing/pay/{transId}: the provider's payment page. Paid, it answers bill_visa_ok;
        // not paid, the provider declines the payment and it answers bill_visa_fail.
        private ServerReply BillingPage(ServerRequest request)
        {
            long id = long.Parse(request.Match.Groups[1].Value, CultureInfo.InvariantCulture);
            CashierOperation deposit = CashierOperations.FirstOrDefault(o => o.Id == id && o.IsDeposit);
            if (deposit == null)
            {
                return Text("No such payment", status: 404);
            }
            if (deposit.Status == "new")
            {
                deposit.Status = "fail";
                deposit.BillingError = UnpaidMessage;
                deposit.ProcDate = DateTime.UtcNow;
            }
            return Text(deposit.Status == "fin" ? "bill_visa_ok" : "bill_visa_fail");
        }

        // POST /cashier/cashout.json: method, number, sum, currency (+ cardholder for "cc").
        // Holds the sum and records a pending withdrawal; refused (with its message) for a method
        // that does not pay out, an unfilled profile, an unconfirmed e-mail, a sum out of the
        // method's range or over the balance, or missing requisites.
        private ServerReply Withdraw(ServerRequest request)
        {
            ServerUser user = request.User;
            CashierMethod method = FindMethod(request.Get("method"));
            if (method == null || method.CashoutRange == null)
            {
                return Refused("method", "cashier__method_not_available", "Этим способом вывод недоступен");
            }
            ServerReply refused = CheckCurrency(request, user);
            if (refused != null)
            {
                return refused;
            }
            if (string.IsNullOrEmpty(user.FirstName) || string.IsNullOrEmpty(user.LastName))
            {
                return Error("cashier__profile_not_filled", "Для вывода заполните в профиле имя и фамилию");
            }
            if (string.IsNullOrEmpty(user.Email) || !user.EmailConfirmed)
            {
                return Error("cashier__email_not_confirmed", "Для вывода подтвердите e-mail");
            }
            int sum = request.GetInt("sum");
            if (sum < method.CashoutRange.Min || sum > method.CashoutRange.Max)
            {
                return Refused("sum", "cashier__sum_out_of_range", string.Format(CultureInfo.InvariantCulture,
                    "Сумма вывода должна быть от {0} до {1}", method.CashoutRange.Min, method.CashoutRange.Max));
            }
            if (sum > user.RealBalance)
            {
                return Refused("sum", "cashier__not_enough_money", "Недостаточно средств на счёте");
            }
            string number = Digits(request.Get("number"));
            if (number.Length == 0)
            {
                return Refused("number", "cashier__number_required", "Укажите реквизиты");
            }
            string cardholder = request.Get("cardholder");
            if (method.SysName == "cc" && cardholder.Length == 0)
            {
                return Refused("cardholder", "cashier__cardholder_required", "Укажите имя владельца карты");
            }

            user.RealBalance -= sum;
            CashierOperation withdrawal = NewOperation(user, false, method.SysName, sum, number);
            withdrawal.Cardholder = cardholder;
            return Data(new { id = withdrawal.Id.ToString(CultureInfo.InvariantCulture) });
        }

        // DELETE /cashier/cashout.json: id. Cancels a pending withdrawal; its sum goes back to the
        // balance.
        private ServerReply CancelWithdrawal(ServerRequest request)
        {
            ServerUser user = request.User;
            CashierOperation withdrawal = CashierOperations.FirstOrDefault(o =>
                !o.IsDeposit && o.UserId == user.Id && o.Id.ToString(CultureInfo.InvariantCulture) == request.Get("id"));
            if (withdrawal == null)
            {
                return Error("cashier__cashout_not_found", "Заявка на вывод не найдена");
            }
            if (withdrawal.Status != "new")
            {
                return Error("cashier__cashout_not_cancelable", "Эту заявку уже нельзя отменить");
            }
            withdrawal.Status = "canceled";
            withdrawal.ProcDate = DateTime.UtcNow;
            user.RealBalance += withdrawal.Sum;
            return Data(new { });
        }

        // GET /cashier/cashout.json: page, perpage -> CashierOutHistoryData (withdrawals).
        private ServerReply GetWithdrawals(ServerRequest request)
        {
            int pages;
            List<CashierOperation> page = Page(request, History(request.User, "-"), out pages);
            return Data(new
            {
                pages = pages,
                @params = page.Select(o => new
                {
                    id = o.Id.ToString(CultureInfo.InvariantCulture),
                    dt = UnixTime(o.Date),
                    sum = o.Sum,
                    requisites = o.Number,
                    currency = o.Currency,
                    status = o.Status,
                    proc_dt = UnixTime(o.ProcDate)
                }).ToList()
            });
        }

        // GET /cashier/fullhistory.json: page, perpage, sysname, currency -> CashierFullHistoryData:
        // paid deposits ("+") and withdrawals ("-", with their transaction), newest first.
        private ServerReply GetFullHistory(ServerRequest request)
        {
            List<CashierOperation> operations = History(request.User, request.Get("sysname"));
            int pages;
            List<CashierOperation> page = Page(request, operations, out pages);
            return Data(new
            {
                pages = pages,
                cc_deposit_count = operations.Count(o => o.IsDeposit && o.Method == "cc"),
                @params = page.Select(o => new
                {
                    id = o.Id.ToString(CultureInfo.InvariantCulture),
                    sysname = o.IsDeposit ? "+" : "-",
                    name = MethodName(o.Method),
                    sum = o.Sum,
                    dt = UnixTime(o.Date),
                    method_sysname = o.Method,
                    transaction = o.IsDeposit ? null : new
                    {
                        requisites = o.Number,
                        status = o.Status,
                        proc_dt = UnixTime(o.ProcDate)
                    }
                }).ToList()
            });
        }

        // GET /cashier/history.json: page, perpage, sysname ("+" deposits, "-" withdrawals, ""
        // both; the client may send "+" already escaped), currency -> CashierHistoryData.
        private ServerReply GetHistory(ServerRequest request)
        {
            int pages;
            List<CashierOperation> page = Page(request, History(request.User, request.Get("sysname")), out pages);
            return Data(new
            {
                pages = pages,
                @params = page.Select(o => new
                {
                    id = o.Id.ToString(CultureInfo.InvariantCulture),
                    sysname = o.IsDeposit ? "+" : "-",
                    name = MethodName(o.Method),
                    sum = o.Sum,
                    currency = o.Currency,
                    rate = 1,
                    bonus = 0,
                    dt = UnixTime(o.Date),
                    method_sysname = o.Method,
                    method_name = MethodName(o.Method)
                }).ToList()
            });
        }

        // ---- Parts ----

        private CashierMethod FindMethod(string sysName)
        {
            return CashierMethods.FirstOrDefault(m => m.SysName == sysName);
        }

        private string MethodName(string sysName)
        {
            CashierMethod method = FindMethod(sysName);
            return method != null ? method.Name : sysName;
        }

        private object MethodSettings(ServerUser user, CashierMethod method)
        {
            List<CashierOperation> own = CashierOperations.Where(o => o.UserId == user.Id && o.IsDeposit && o.Method == method.SysName).ToList();
            CashierOperation lastPaid = own.LastOrDefault(o => o.Status == "fin");
            CashierOperation lastDeclined = own.LastOrDefault(o => o.Status == "fail");
            SumRange fieldRange = method.DepositRange ?? method.CashoutRange;
            return new
            {
                sysname = method.SysName,
                name = method.Name,
                action = method.Action,
                cashier_id = 1,
                cashier = "main",
                cashier_domain = Url,
                billing_id = CashierMethods.IndexOf(method) + 1,
                billing = "billing",
                last_success_billed_number = lastPaid != null && method.SysName != "cc" ? lastPaid.Number : string.Empty,
                disabled = false,
                rebill_numbers = method.SysName == "cc" ? own.Where(o => o.Status == "fin" && o.Number.Length > 0).Select(o => o.Number).Distinct().ToList() : new List<string>(),
                deposit_range = Range(user, method.DepositRange),
                cashout_range = Range(user, method.CashoutRange),
                fields = new
                {
                    sum = new
                    {
                        name = "sum",
                        title = "Сумма",
                        min_sum = fieldRange.Min,
                        max_sum = fieldRange.Max,
                        money_exchange = 1,
                        money_currency = user.Currency
                    },
                    number = new { name = "number", title = method.NumberTitle, number_prefix = method.NumberPrefix }
                },
                last_billing_error = lastDeclined != null ? lastDeclined.BillingError : string.Empty
            };
        }

        private static object Range(ServerUser user, SumRange range)
        {
            return range == null ? null : new { currency = user.Currency, min = range.Min, max = range.Max };
        }

        private static ServerReply CheckCurrency(ServerRequest request, ServerUser user)
        {
            string currency = request.Get("currency");
            return currency.Length == 0 || string.Equals(currency, user.Currency, StringComparison.OrdinalIgnoreCase)
                ? null
                : Refused("currency", "cashier__currency_invalid", "Валюта платежа не совпадает с валютой счёта");
        }

        private CashierOperation NewOperation(ServerUser user, bool isDeposit, string method, double sum, string number)
        {
            var operation = new CashierOperation
            {
                Id = ++lastOperationId,
                UserId = user.Id,
                IsDeposit = isDeposit,
                Method = method,
                Sum = sum,
                Currency = user.Currency,
                Number = number,
                Date = DateTime.UtcNow
            };
            CashierOperations.Add(operation);
            return operation;
        }

        /// <summary>
        /// The user's paid deposits ("+") and withdrawals ("-"), newest first; sysName "" gives both
        /// (the client may send "+" already escaped).
        /// </summary>
        private List<CashierOperation> History(ServerUser user, string sysName)
        {
            sysName = Uri.UnescapeDataString(sysName);
            return CashierOperations
                .Where(o => o.UserId == user.Id && (!o.IsDeposit || o.Status == "fin"))
                .Where(o => sysName.Length == 0 || sysName == (o.IsDeposit ? "+" : "-"))
                .OrderByDescending(o => o.Date).ThenByDescending(o => o.Id).ToList();
        }

        private static List<CashierOperation> Page(ServerRequest request, List<CashierOperation> operations, out int pages)
        {
            int page = Math.Max(1, request.GetInt("page"));
            int perPage = request.GetInt("perpage");
            if (perPage < 1)
            {
                perPage = 10;
            }
            pages = (operations.Count + perPage - 1) / perPage;
            return operations.Skip((page - 1) * perPage).Take(perPage).ToList();
        }

        private static long? UnixTime(DateTime? date)
        {
            return date.HasValue ? new DateTimeOffset(DateTime.SpecifyKind(date.Value, DateTimeKind.Utc)).ToUnixTimeSeconds() : (long?)null;
        }

        private static string Digits(string value)
        {
            return Regex.Replace(value ?? string.Empty, "[^0-9]", string.Empty);
        }

        /// <summary>
        /// A refusal for a field: the reason under "common" and under "validation".
        /// </summary>
        private static ServerReply Refused(string field, string sysname, string message)
        {
            var description = new { sysname = sysname, message = message };
            var validation = new Dictionary<string, object> { { field, description } };
            return Json(new { error = new { common = description, validation = validation }, ttl = 0, state = 400 });
        }
    }
}
