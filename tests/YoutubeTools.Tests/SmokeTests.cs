using System;
using System.Net;
using QuaveTix.Core.Data;
using QuaveTix.Core.Main;
using Xunit;

namespace YoutubeTools.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Probe()
        {
            Assert.Equal("10", YoutubeCategories.Categories["Music"]);
            Assert.Equal("US", YoutubeHelper.Countries["United States"]);
            Assert.Equal("abc", YoutubeHelper.GetVideoIDFromUrl("http://www.youtube.com/watch?v=abc"));
            var c = new CommentItems();
            Assert.Null(c.GetRandomComment());
            Assert.Equal(new[] { "a,b", "c\"d" }, GlobalHelper.CSVHelper.SplitCSV("\"a,b\",\"c\"\"d\""));
            Console.WriteLine(WebRequest.DefaultWebProxy?.GetProxy(new Uri("http://www.youtube.com/")));
        }
    }
}
