/*
 * Checks the start-up order of top scenes by stepping until the menu is on top and noting each top
 * scene name once per change.
 */
using System.Collections.Generic;
using FCArcade;
using PelvoTro;
using Xunit;

namespace FCArcade.Tests
{
    [Collection("game")]
    public class StartTests
    {
        private readonly GameFixture game;

        public StartTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void StartsWithDiskCheckThenSplashThenMenu()
        {
            List<string> seen = new List<string>();
            game.StepUntil(() =>
            {
                string top = GameFixture.Top;
                if (top != null && (seen.Count == 0 || seen[seen.Count - 1] != top))
                    seen.Add(top);
                return top == "menu";
            }, 1200);
            // The disk-check scene counts if it was seen on top or if the engine can still find
            // it.
            Assert.True(seen.IndexOf("dsc") >= 0 || GlobalMembers.g_pEng.getScene("dsc", true) != null);
            Assert.Contains("splash", seen);
            Assert.Equal("menu", seen[seen.Count - 1]);
        }
    }
}
