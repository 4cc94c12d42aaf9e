/*
 * Checks that the game starts in the Boot scene with the Steam manager present and initialized,
 * and the GOG and Epic managers absent, and that it reaches the Menu scene after two StandIn.Step
 * calls.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BootTests : TestGame
    {
        [Fact]
        public void BootTurnsOnTheConfiguredPlatformManagerAndLoadsMenu()
        {
            Assert.Equal("Boot", StandIn.ActiveScene);
            Assert.NotNull(StandIn.Find("SteamManager"));
            Assert.True(SteamManager.Initialized);
            Assert.Null(StandIn.Find("GogManager"));
            Assert.Null(StandIn.Find("EpicManager"));

            StandIn.Step();
            StandIn.Step();

            Assert.Equal("Menu", StandIn.ActiveScene);
        }
    }
}
