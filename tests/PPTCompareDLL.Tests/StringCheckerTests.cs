/*
 * Tests StringDiffChecker, which marks the changed character ranges on each side of an old and new
 * text and gives a match rate, and StringMatchRateChecker, which rates a pair by edit distance.
 * Ranges are written as Start-End with End exclusive, so one character at index 2 is "2-3". A
 * checker built with a minimum rate leaves LeftDiff null when a pair falls below it. One test
 * reuses a single checker to show that each call describes only its latest pair.
 */
using System.Linq;
using PPTCompareDLL.Compare;
using Xunit;

namespace PPTCompareDLL.Tests
{
    public class StringCheckerTests
    {
        [Fact]
        public void CheckDiff_MarksTheChangedCharactersOnEachSide()
        {
            var checker = new StringDiffChecker();
            checker.CheckDiff("abcdef", "abXdefY");

            // "c" left out of the old text, "X" and "Y" added to the new one.
            Assert.Equal(new[] { "2-3" }, checker.LeftDiff.Select(r => r.Start + "-" + r.End));
            // In "abXdefY", X sits at index 2 and Y at index 6, each one character wide, giving
            // 2-3 and 6-7.
            Assert.Equal(new[] { "2-3", "6-7" }, checker.RightDiff.Select(r => r.Start + "-" + r.End));
            Assert.InRange(checker.MatchRate, 0.0, 1.0);
        }

        [Fact]
        public void CheckDiff_LongerOldText_KeepsTheSidesApart()
        {
            var checker = new StringDiffChecker();
            checker.CheckDiff("abcdef", "abf");

            // The old text loses "cde" at indices 2 to 4, giving 2-5. Nothing is added, so
            // RightDiff is empty rather than null.
            Assert.Equal(new[] { "2-5" }, checker.LeftDiff.Select(r => r.Start + "-" + r.End));
            Assert.Empty(checker.RightDiff);
        }

        [Fact]
        public void MatchRate_SameTextIsOneAndEmptyTextIsZero()
        {
            var same = new StringDiffChecker();
            same.CheckDiff("text", "text");
            Assert.Equal(1.0, same.MatchRate);

            var empty = new StringDiffChecker();
            empty.CheckDiff("", "text");
            Assert.Equal(0.0, empty.MatchRate);
        }

        [Fact]
        public void CheckDiff_BelowTheMinimumRate_IsNotCompared()
        {
            var checker = new StringDiffChecker(80);
            // "a" against ten characters rates far below 80, so no diff is built.
            checker.CheckDiff("a", "abcdefghij");
            Assert.Null(checker.LeftDiff);
        }

        [Fact]
        public void CheckDiff_AgainOnTheSameChecker_DescribesOnlyTheNewPair()
        {
            var checker = new StringDiffChecker(50);
            checker.CheckDiff("abcdef", "abf");
            Assert.True(checker.MatchRate < 1.0);

            checker.CheckDiff("abc", "abcd");
            var fresh = new StringDiffChecker(50);
            fresh.CheckDiff("abc", "abcd");
            Assert.Empty(checker.LeftDiff);
            Assert.Equal(new[] { "3-4" }, checker.RightDiff.Select(r => r.Start + "-" + r.End));
            // Equality with a fresh checker's rate shows that nothing from the first pair carries
            // into the second.
            Assert.Equal(fresh.MatchRate, checker.MatchRate);

            // Below the minimum rate the earlier pair is not reported again.
            checker.CheckDiff("a", "abcdefghij");
            Assert.Null(checker.LeftDiff);
            // MatchRate drops to 0 instead of keeping the previous pair's value.
            Assert.Equal(0.0, checker.MatchRate);
        }

        [Fact]
        public void StringMatchRateChecker_RatesByEditDistance()
        {
            Assert.Equal(1.0, new StringMatchRateChecker("abc", "abc").GetMatchRate());
            // One insertion over seven characters.
            Assert.Equal(1 - 1.0 / 7, new StringMatchRateChecker("abc", "abXc").GetMatchRate(), 6);
            // With no character in common, the rate is 0.
            Assert.Equal(0.0, new StringMatchRateChecker("abc", "xyz").GetMatchRate());
        }
    }
}
