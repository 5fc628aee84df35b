using SyviNia.Common;
using Xunit;

namespace SyviNia.Tests.Common
{
    public class ProfileTests
    {
        private static ProfileCollection Profiles()
        {
            Profile news = new Profile("News");
            // Several keywords can be added at once.
            news.Includes.Add(new[] { "news", "bbc" });
            Profile sport = new Profile("Sport");
            sport.Includes.Add("bbc.co.uk/sport");
            Profile shopping = new Profile("Shopping");
            shopping.Includes.Add("shop");
            shopping.Excludes.Add("workshop");
            return new ProfileCollection { news, sport, shopping };
        }

        [Fact]
        public void LongestKeywordAtTheFirstMatchWins()
        {
            IProfileResolver profiler = new FastProfiler(Profiles());

            // "bbc" and "bbc.co.uk/sport" both match; the longer keyword wins, and case is ignored
            // ("BBC").
            Assert.Equal("Sport", profiler.Resolve("http://www.BBC.co.uk/sport/football"));
            Assert.Equal("News", profiler.Resolve("http://www.bbc.co.uk/weather"));
            Assert.Equal("Shopping", profiler.Resolve("http://shop.example.com/"));
            // With no matching keyword Resolve gives null, not an empty name.
            Assert.Null(profiler.Resolve("http://example.com/"));
        }

        [Fact]
        public void ExcludeKeywordStopsTheProfileMatching()
        {
            IProfileResolver profiler = new FastProfiler(Profiles());

            // "workshop" contains "shop", but the exclude keyword stops Shopping matching, and no
            // other profile applies.
            Assert.Null(profiler.Resolve("http://myworkshop.example.com/"));
        }
    }
}
