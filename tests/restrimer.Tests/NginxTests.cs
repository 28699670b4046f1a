using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace restrimer.Tests
{
    public class NginxTests
    {
        /// <summary>
        /// The input publishes to, and every relay and the preview read, rtmp://127.0.0.1/live/&lt;name&gt;
        /// (port 1935): the shipped nginx.conf must serve that application there, the build must put it
        /// beside restrimer.exe, and nginx must run in C:\nginx, where it looks for conf\nginx.conf.
        /// </summary>
        [Fact]
        public void ShippedConfigServesTheApplicationThatTheUrlsNameAndNginxRunsInItsFolder()
        {
            string code = Source.Read("MainWindow.xaml.cs");
            var applications = Regex.Matches(code, @"rtmp://127\.0\.0\.1/(\w+)/").Select(m => m.Groups[1].Value).Distinct();
            Assert.Equal(new[] { "live" }, applications);

            string conf = Source.Read(Path.Combine("nginx", "conf", "nginx.conf"));
            Assert.Matches(@"listen 1935;", conf);
            Assert.Matches(@"application live \{\s*live on;", conf);
            Assert.Contains("<None Update=\"nginx\\conf\\nginx.conf\" CopyToOutputDirectory=\"PreserveNewest\" />", Source.Read("restrimer.csproj"));

            var starts = Regex.Matches(code, @"new ProcessStartInfo\(""C:\\\\nginx\\\\nginx\.exe""\)\s*\{[^}]*\}").Select(m => m.Value).ToList();
            Assert.Equal(2, starts.Count);
            Assert.All(starts, start => Assert.Contains("WorkingDirectory = \"C:\\\\nginx\",", start));
        }
    }
}
