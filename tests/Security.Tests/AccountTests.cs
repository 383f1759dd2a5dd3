/*
 * Runs the game's start and account loading against a StandInServer in the same test process. Each
 * test starts the server, gives the game a data folder as its device, starts online, then changes
 * the user record on the server and checks what the game kept in Session, GamePrefs or the toasts
 * caught by a GameLog. EngineHost.RunUntil steps frames until its condition holds and reports
 * whether it ever did, so every wait is wrapped in Assert.True. A second start with the same
 * device folder sees what the first start stored.
 */
using System.Linq;
using DalveRa;
using GameServer;
using Server.Request;
using Server.Response;
using Server.Response.User;
using UnityEngine;
using Xunit;
using static Security.Tests.Game;

namespace Security.Tests
{
    /// <summary>J3 (the online start with login) and J4 (loading the account).</summary>
    public class AccountTests
    {
        [Fact]
        public void FirstStartRegistersAndTheNextOneLogsInByTheFastKey()
        {
            using (var server = new StandInServer())
            {
                server.Start(0);
                // The folder is kept in a variable so that the second start below reuses it, and
                // with it the key the first start stored.
                var device = Game.NewDataFolder();

                Game.StartOnline(server, device);
                // The first start registers exactly one user, keyed by this device's identifier.
                var user = Assert.Single(server.Users);
                Assert.Equal(Session.DeviceIdentifier, user.Udid);
                Assert.True(Session.IsLoggedIn);
                Assert.True(Session.IsRealMode);
                Assert.Equal(user.Login, Session.Profile.Login);
                Assert.Equal(user.RealBalance, Session.Balance);
                // Starting online points the game's base URL at this server, so later requests in
                // the test reach it.
                Assert.Equal(server.Url, DomainConstants.M_URL);

                // Only the fast key can let this start in: the password no longer fits.
                user.Password = "changed";
                // Same device, one user still: the second start logs in and does not register
                // again.
                Game.StartOnline(server, device);
                Assert.Single(server.Users);
                Assert.Equal(user.Login, Session.Profile.Login);
            }
        }

        [Fact]
        public void RefusedFastKeyFallsBackToThePasswordLogin()
        {
            using (var server = new StandInServer())
            {
                server.Start(0);
                var device = Game.NewDataFolder();
                Game.StartOnline(server, device);

                var user = server.Users[0];
                // The key stored on the device no longer matches the server's, so the fast login
                // is refused. The test then expects the key the server now holds to be saved in
                // GamePrefs after the password login.
                user.FastKey = "renewed";
                Game.StartOnline(server, device);

                Assert.Single(server.Users);
                Assert.True(Session.IsLoggedIn);
                Assert.Equal("renewed", GamePrefs.GetString(Constants.SettingsCredentialFastKey));
            }
        }

        [Fact]
        public void RefusedPasswordLoginIsShownAndDoesNotLogIn()
        {
            using (var server = new StandInServer())
            {
                server.Start(0);
                var device = Game.NewDataFolder();
                Game.StartOnline(server, device);

                // Neither the fast key nor the stored password fits any more; the account has no
                // e-mail, so the refusal holds no data part.
                server.Users[0].FastKey = "renewed";
                server.Users[0].Password = "changed";
                // The start is done step by step rather than by StartOnline, so that SplashScene
                // is built only once the GameLog below is recording.
                Game.Start(device);
                Game.UseServer(server);
                using (var log = new GameLog())
                {
                    PluginHost.Reset();
                    SplashScene.Build();
                    Assert.True(EngineHost.RunUntil(() => log.Toasts.Count > 0));
                    // Only one toast appears: the server's refusal shown to the player, in
                    // Russian, "wrong login or password".
                    Assert.Equal(new[] { "Неверный логин или пароль" }, log.Toasts);
                }
                Assert.False(Session.IsLoggedIn);
            }
        }

        [Fact]
        public void LoadUserDataFillsTheAccountFromTheServer()
        {
            using (var server = new StandInServer())
            {
                server.Start(0);
                Game.StartOnline(server);
                var user = server.Users[0];
                // These fields are set after the login, so the values checked below can only have
                // come through LoadUserData.
                user.FirstName = "Ivan";
                user.City = "Tver";
                user.BirthDate = "1990-05-17";
                user.Mobile = "79161234567";
                user.Mobiles.Add("79031112233");
                user.Currency = "USD";
                user.RealBalance = 250;

                bool loaded = false;
                // The callback only flips a flag; RunUntil then steps frames until the
                // asynchronous load has called it.
                ServerHelper.LoadUserData(() => loaded = true);
                Assert.True(EngineHost.RunUntil(() => loaded));

                Assert.Equal("Ivan", Session.FirstName);
                Assert.Equal("Tver", Session.City);
                Assert.Equal(new System.DateTime(1990, 5, 17), Session.BirthDate);
                Assert.True(Session.IsUSD);
                Assert.Equal(250, Session.Balance);
                // Two numbers: the main mobile plus the one added to the list.
                Assert.Equal(2, Session.Mobiles.Length);
                Assert.Contains("79031112233", Session.Mobiles);
                Assert.True(Session.Bonuses.ContainsKey(server.BonusOffers[0].SysName));
                // Every bonus offer the server lists shows up both in the Session's bonuses and as
                // an available user bonus.
                Assert.Equal(server.BonusOffers.Count, Session.UserBonuses.AvailableBonuses.Count);
            }
        }

        [Fact]
        public void ErrorReplyReachesOnlyTheErrorCallback()
        {
            using (var server = new StandInServer())
            {
                server.Start(0);
                Game.Start();
                Game.UseServer(server);
                // Game.Start alone does not log in, so the URL is set by hand to let the request
                // still reach this server.
                DomainConstants.M_URL = server.Url;

                // Not logged in: the server refuses the user's routes.
                bool succeeded = false;
                ErrorData refused = null;
                // The typed lambda parameter picks UserInfoData as the reply type the helper
                // parses into.
                ServerHelper.SendRequest(new UserInfoRequest(), (UserInfoData data) => succeeded = true, error => refused = error);
                Assert.True(EngineHost.RunUntil(() => refused != null));

                Assert.False(succeeded);
                // The refusal carries the server's error code, and the success callback was never
                // run.
                Assert.True(refused.ContainCode("user__not_authorized"));
            }
        }
    }
}
