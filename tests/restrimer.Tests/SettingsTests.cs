using System;
using System.Collections.Specialized;
using System.Linq;
using System.Text.RegularExpressions;
using restrimer.Properties;
using Xunit;

namespace restrimer.Tests
{
    public class SettingsTests
    {
        static object Value(string name)
        {
            return typeof(Settings).GetProperty(name).GetValue(Settings.Default);
        }

        /// <summary>
        /// getSettings and SaveSettings index the collections and pass some values to
        /// Convert.ToInt32: a short list or a value that does not parse stops the window's load.
        /// </summary>
        [Fact]
        public void DefaultsLoadEverySlotTheWayTheWindowReadsThem()
        {
            string code = Source.Read("MainWindow.xaml.cs");
            var indexed = Regex.Matches(code, @"Settings\.Default\.(\w+)\[(\w+)\]");
            Assert.NotEmpty(indexed);
            foreach (var group in indexed.GroupBy(m => m.Groups[1].Value))
            {
                // A variable index runs over the slots 0–10; a literal one needs that entry.
                int length = group.Max(m => int.TryParse(m.Groups[2].Value, out int i) ? i + 1 : 11);
                Assert.True(((StringCollection)Value(group.Key)).Count >= length, group.Key + " is shorter than " + length);
            }

            var parsed = Regex.Matches(code, @"Convert\.ToInt32\(restrimer\.Properties\.Settings\.Default\.(\w+)").Select(m => m.Groups[1].Value).Distinct().ToList();
            Assert.Equal(new[] { "flow_type", "mode", "proc_id" }, parsed.OrderBy(p => p));
            foreach (string name in parsed)
            {
                object value = Value(name);
                var values = value is StringCollection list ? list.Cast<string>() : new[] { (string)value };
                Assert.All(values, v => Convert.ToInt32(v));
            }
        }
    }
}
