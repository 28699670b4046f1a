/*
 * Checks that each key the main window looks up, through DynamicResource in its XAML or
 * FindResource in its code, is defined in each language dictionary the code names, and that each
 * PNG the window refers to exists on disk and is listed as a Resource in the project. The files
 * are read as text through Source and names are pulled out with regular expressions.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace restrimer.Tests
{
    public class LanguageTests
    {
        /// <summary>
        /// A key missing from a dictionary throws in FindResource on load or on every Start/Stop,
        /// and an image missing from the project throws when the window or the sound button loads it.
        /// </summary>
        [Fact]
        public void EveryDictionaryHoldsEveryKeyAndEveryImageIsInTheProject()
        {
            string xaml = Source.Read("MainWindow.xaml");
            string code = Source.Read("MainWindow.xaml.cs");
            var keys = Regex.Matches(xaml, @"\{DynamicResource (\w+)\}").Select(m => m.Groups[1].Value)
                .Concat(Regex.Matches(code, @"FindResource\(""(\w+)""\)").Select(m => m.Groups[1].Value))
                .Distinct().ToList();
            // Matches the escaped "..\\Resources\\NAME.xaml" text as written in C# source;
            // Assert.Equal also fixes the order UKR, ENG, RUS.
            var dictionaries = Regex.Matches(code, @"""\.\.\\\\Resources\\\\(\w+)\.xaml""").Select(m => m.Groups[1].Value).ToList();
            Assert.Equal(new[] { "UKR", "ENG", "RUS" }, dictionaries);
            Assert.Contains("Source=\"Resources/RUS.xaml\"", Source.Read("App.xaml"));
            Assert.Contains("m_ra", keys);

            foreach (string lang in dictionaries)
            {
                XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
                // Keys come from the x:Key attribute of each root child; an element without one
                // adds null.
                var defined = XDocument.Parse(Source.Read(Path.Combine("Resources", lang + ".xaml")))
                    .Root.Elements().Select(e => (string)e.Attribute(x + "Key")).ToList();
                Assert.All(keys, key => Assert.True(defined.Contains(key), lang + " lacks " + key));
            }

            string project = Source.Read("restrimer.csproj");
            var images = Regex.Matches(xaml + code, @"/Resources/(\w+\.png)").Select(m => m.Groups[1].Value).Distinct().ToList();
            // Sorted, so source order does not matter.
            Assert.Equal(new[] { "red_speaker.png", "speaker.png" }, images.OrderBy(i => i));
            Assert.All(images, image =>
            {
                Assert.True(File.Exists(Path.Combine(Source.Dir, "Resources", image)), image);
                Assert.Contains("<Resource Include=\"Resources\\" + image + "\" />", project);
            });
        }
    }
}
