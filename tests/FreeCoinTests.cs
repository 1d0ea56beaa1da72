/*
 * Drives the free-coin scene through HostTest's Run commands and checks the profile and labels
 * after each step. With seed 1, the first frame plays a finished ad, which grants 100 coins and
 * banks one view. Tiers are then claimed in order: each takes its view count and moves rewardID on
 * to the next tier. The failed, skipped and not-ready ad paths must leave every balance untouched.
 * The settable static Advertisement fields are put back in finally blocks, so later tests again
 * see a ready ad that finishes.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The "FreeCoin" scene: a finished ad grants a random prize and banks a view; tiers are claimed with views.
public class FreeCoinTests : HostTest
{
    [Fact]
    public void AFinishedAdGivesAPrizeAndAViewThatClaimsTheFirstTier()
    {
        // Seed 1 fixes the random prize, and the assertions below expect 100 coins from it.
        Random.seed = 1;
        Run("click Menu loadFreeScene", "frames 1");
        Assert.Equal("You have received 100 coins", Text("message"));
        Assert.Equal((100, 1), ((int)Profile.coin, (int)Profile.numberViewVideo));
        Assert.Equal("1/1", Text("numberViewLabel"));
        Assert.True(Shown("receiveButton0") && !Shown("receiveButton1"));

        // Tier 0 costs one view, so 1 - 1 leaves 0. rewardID moves to 1, and the label shows the
        // next tier's cost of 3.
        Run("click FreeCoinScene closeDialog", "click receiveButton0");
        Assert.Equal("You have received 2 fuel packs", Text("message"));
        Assert.Equal((0, 1), ((int)Profile.numberViewVideo, (int)Profile.rewardID));
        Assert.True(Shown("receiveButton1") && !Shown("receiveButton0"));
        Assert.Equal("0/3", Text("numberViewLabel"));
        Run("click FreeCoinScene back");
        Assert.Equal("Shop", Application.loadedLevelName);
    }

    [Fact]
    public void AnAdThatFailedWasSkippedOrWasNotReadyBanksNothingAndSaysWhy()
    {
        Run("load FreeCoin", "frames 1");
        // A snapshot of every balance a prize could touch, compared after each attempt that should
        // grant nothing.
        var before = ((int)Profile.coin, (int)Profile.zombie, (int)Profile.fuel, Profile.missiles.missiles[0].number, (int)Profile.numberViewVideo);
        try
        {
            foreach (var (ready, result, why) in new[] {
                (true, ShowResult.Failed, "No internet connection!"),
                (true, ShowResult.Skipped, "Unfortunately, an error has occured. You haven't received reward!"),
                (false, ShowResult.Finished, "No internet connection") })
            {
                Advertisement.ready = ready;
                Advertisement.result = result;
                Run("click FreeCoinScene closeDialog", "click FreeCoinScene ViewAds");
                Assert.Equal(why, Text("message"));
                Assert.Equal(before, ((int)Profile.coin, (int)Profile.zombie, (int)Profile.fuel, Profile.missiles.missiles[0].number, (int)Profile.numberViewVideo));
            }
        }
        finally
        {
            // Restores the shared static fields even when an assertion throws, because the other
            // tests expect a ready ad that finishes.
            Advertisement.ready = true;
            Advertisement.result = ShowResult.Finished;
        }
    }

    [Fact]
    public void TiersTakeTheirViewsInOrderLeaveTheRestAndStopFuelAtTen()
    {
        Save(() => { Profile.fuel.setValue(7); Profile.numberViewVideo.setValue(4); });
        // With no ad ready at load, the first frame banks no view, so the count stays at the saved
        // 4.
        Advertisement.ready = false;
        try
        {
            Run("load FreeCoin", "frames 1");
        }
        finally
        {
            Advertisement.ready = true;
        }
        // Tier 0 takes one of the 4 views, leaving 3, and fuel goes from 7 to 9.
        Run("click receiveButton0");
        Assert.Equal((9, 3, 1), ((int)Profile.fuel, (int)Profile.numberViewVideo, (int)Profile.rewardID));
        Assert.Equal("3/3", Text("numberViewLabel"));
        // Tier 1 takes all 3 remaining views, and fuel ends at 10, not above it.
        Run("click receiveButton1");
        Assert.Equal((10, 0, 2), ((int)Profile.fuel, (int)Profile.numberViewVideo, (int)Profile.rewardID));

        // Too few views: the click does nothing.
        Run("click FreeCoinScene closeDialog", "click receiveButton2");
        Assert.Equal((10, 0, 2), ((int)Profile.fuel, (int)Profile.numberViewVideo, (int)Profile.rewardID));
        Assert.False(Shown("dialog"));
        Assert.Equal("0/5", Text("numberViewLabel"));
    }
}
