using DalveRa;
using Prime31;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static Security.Tests.Game;

namespace Security.Tests
{
    /// <summary>J1 (start and pick the mode) and J2 (the offline demo start).</summary>
    public class StartTests
    {
        [Fact]
        public void OfflineStartLoadsTheDemoHallInEnglish()
        {
            Game.Start(network: false);

            Assert.Equal("GamehallDemo", Splash());
            Assert.True(Session.IsOfflineMode);
            Assert.False(Session.IsRealMode);
            Assert.True(Session.IsFun);
            Assert.Equal("English", Localization.language);
            Assert.Equal("English", GamePrefs.GetString("AppLanguage"));
            Assert.Equal(1L, GamePrefs.GetLong("launchCount", 0L));
            Assert.Equal("YOUR_UNITY_ADS_GAME_ID", Advertisement.GameId);
            // With no network the mode file is not asked for, so the demo billing is not set up.
            Assert.Null(GoogleIAB.PublicKey);
        }

        [Fact]
        public void ModeFileThatNobodyAnswersGivesTheDemoStart()
        {
            var data = Game.NewDataFolder();
            Game.Start(data);

            Assert.Equal("GamehallDemo", Splash());
            Assert.False(Session.IsRealMode);
            Assert.True(Session.IsOfflineMode);
            // The demo branch of Init sets up billing with the app's key.
            Assert.Equal(Session.SlotVariables.GoogleIAP, GoogleIAB.PublicKey);
            Assert.Contains("coinspack1", IAP.RequestedProducts);

            // A second start on the same device counts one more launch.
            Game.Start(data, network: false);
            Splash();
            Assert.Equal(2L, GamePrefs.GetLong("launchCount", 0L));
        }

        [Fact]
        public void DepositedUserSkipsTheModeFileAndFallsBackOfflineWhenNoDomainAnswers()
        {
            Game.Start();
            Session.IsCashInDep = true;

            Assert.Equal("GamehallDemo", Splash());
            Assert.False(Session.IsRealMode);
            Assert.True(Session.IsOfflineMode);
            // The real-mode path was taken: the demo billing set-up never ran.
            Assert.Null(GoogleIAB.PublicKey);
        }
    }
}
