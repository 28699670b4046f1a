using System;
using System.IO;

namespace restrimer.Tests
{
    /// <summary>
    /// Reads the program's own files: WPF does not load here, so the tests read what it would.
    /// </summary>
    static class Source
    {
        public static readonly string Dir = Find();

        static string Find()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "src", "restrimer.csproj"))) dir = dir.Parent;
            return Path.Combine(dir.FullName, "src");
        }

        public static string Read(string path)
        {
            return File.ReadAllText(Path.Combine(Dir, path));
        }
    }
}
