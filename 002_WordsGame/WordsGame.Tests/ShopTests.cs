/*
 * Shop tests check rewarded videos, purchases and the wait after too many videos, through GameRun
 * commands and the UserData, Settings and EventsCounter rows. The host's UnityAdsStandIn loads a
 * video and finishes it at once, so rewards already show in the screen a tap returns.
 * InAppBillingStandIn.AnswerPurchasedOnce makes the next purchase a paid one; without it,
 * purchases grant nothing and the shop stays open.
 */
using System;
using Plugin.InAppBilling;
using Xunit;

namespace WordsGame.Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Reads one UserData column by name; the name is put into the SQL text, not bound as a
        /// parameter.
        /// </summary>
        static int Counter(GameRun game, string column) => game.Database().ExecuteScalar<int>($"SELECT {column} FROM UserData");

        [Fact]
        public void AVideoWatchedInTheShopGivesTwiceTheMultiplierInCrystalsCountsTheAchievementAndClosesTheShop()
        {
            var game = GameRun.Started();
            game.Tap("menu.png");
            game.Tap("Shop");
            Assert.StartsWith("Page: ShopView", game.Screen);

            // Crystals are already 130, 20 above the 110 a started player has, in the screen this
            // tap returns.
            Assert.Contains("[6] 130\n", game.Tap("Watch video"));
            Assert.Contains("Loading video... (disabled)", game.Screen);
            // Two seconds later the shop has closed to MainPage.
            Assert.StartsWith("Page: MainPage", game.Do("wait 2"));
            Assert.Contains("[6] 130\n", game.Screen);
            Assert.Equal(1, game.Database().ExecuteScalar<int>("SELECT Counter FROM EventsCounter WHERE EventType = ?", (int)WordsGame.Game.Constants.EventType.RewardedVideoWatched));
            Assert.Equal(1, Counter(game, "RewardedVideoWatchCounter"));
        }

        [Fact]
        public void UnpaidPurchasesGrantNothingAndTheShopGoesOn()
        {
            var game = GameRun.Started();
            game.Tap("coin.png");
            // Number gives the item number shown for a label, so the purchases are tapped by
            // number.
            game.Do("tap " + game.Number("10 hints"), "wait 1", "tap " + game.Number("100 hints"), "wait 1");
            game.Tap("Disable ads");

            Assert.StartsWith("Page: ShopView", game.Screen);
            // Crystals stay 110 and Disable ads remains enabled.
            Assert.Contains("[6] 110\n", game.Screen);
            Assert.Contains("[10] Disable ads\n", game.Screen);
            Assert.False(game.Database().ExecuteScalar<bool>("SELECT IsAdsDisabled FROM Settings"));
        }

        [Fact]
        public void MultiplyRewardShowsAVideoAddsTheCrystalRewardAgainAndGoesToTheNextLevel()
        {
            var game = GameRun.Started();
            game.Tap("Animals");
            game.Do("swipe 0,0 0,1 0,2", "swipe 2,0 1,0 1,1", "swipe 2,1 2,2 1,2", "wait 4");
            Assert.Contains("<crystall.png>\n10\n[1] Multiply reward (Watch video)\n[2] Next level", game.Screen);

            game.Tap("Multiply reward");
            Assert.Contains("Multiply reward (Loading video...) (disabled)", game.Screen);
            Assert.Contains("1 level completed!", game.Do("wait 2"));
            game.Tap("OK");
            Assert.StartsWith("Page: LevelView", game.Screen);
            Assert.Equal(new[] { "HOI", "ONL", "RSE" }, game.Board);
            // 110, plus the 10 reward, plus 10 again from the multiplied reward, gives 130.
            Assert.Contains("[6] 130\n", game.Screen);
            Assert.StartsWith("Page: MainPage", game.Do("back"));
        }

        [Fact]
        public void TheTwentiethVideoStartsAFiveMinuteWaitKeptAcrossStartsAndCountedDownToTheEnd()
        {
            var game = GameRun.Started();
            // At 19 the next video is the twentieth; the restart makes the game read the changed
            // row.
            game.Database().Execute("UPDATE UserData SET RewardedVideoWatchCounter = 19");
            game = game.Restart();
            game.Tap("crystall.png");
            game.Tap("Watch video");
            game.Do("wait 2");
            // The twentieth video resets the count to 0 and starts a five-minute wait, shown as
            // Wait 04:5x.
            Assert.Equal(0, Counter(game, "RewardedVideoWatchCounter"));
            Assert.Contains("[7] Wait 04:5", game.Tap("crystall.png"));
            Assert.Contains(" (disabled)\n", game.Screen);

            game = game.Restart();
            game.Tap("crystall.png");
            var before = game.Screen;
            // The wait survives a restart, now at 04:4x or 04:5x.
            Assert.Matches(@"\[7\] Wait 04:[45]\d \(disabled\)", before);
            Assert.NotEqual(before, game.Do("wait 2"));

            // The reset is moved 294 seconds back: 300 − 294 = 6 seconds remain, shown as 00:0x,
            // and after 7 seconds Watch video returns.
            game.Database().Execute("UPDATE UserData SET RewardedVideoWatchCounterLastResetTimeInSec = ?", DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 294);
            game = game.Restart();
            Assert.Matches(@"\[7\] Wait 00:0\d \(disabled\)", game.Tap("crystall.png"));
            Assert.Contains("[7] Watch video\n", game.Do("wait 7"));
        }

        [Fact]
        public void PaidPurchasesAddTheHintsOrDisableAdsForGood()
        {
            var game = GameRun.Started();
            game.Database().Execute("UPDATE GamePoints SET Prompts = 5");
            game = game.Restart();
            game.Tap("Animals");
            Assert.Contains("You are out of hints. Go to the shop?", game.Tap("Use a hint"));
            game.Tap("Yes");
            InAppBillingStandIn.AnswerPurchasedOnce();
            // The paid 10 hints raise crystals from 5 to 105.
            Assert.Contains("[6] 105\n", game.Tap("10 hints"));
            game.Do("wait 1");
            InAppBillingStandIn.AnswerPurchasedOnce();
            game.Tap("Disable ads");
            Assert.True(game.Database().ExecuteScalar<bool>("SELECT IsAdsDisabled FROM Settings"));
            game.Do("back", "wait 1");
            Assert.Contains("[10] Disable ads (disabled)", game.Tap("crystall.png"));
            // The button stays disabled after a restart.
            Assert.Contains("[10] Disable ads (disabled)", game.Restart().Tap("crystall.png"));
        }
    }
}
