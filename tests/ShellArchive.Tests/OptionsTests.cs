/*
 * Checks a private static settings lookup in the main program through reflection, against a text
 * file of key=value lines written under a temporary HOME. The constructor creates that directory
 * and points HOME at it, and Dispose restores the old HOME and deletes the directory. Each test
 * therefore starts with no settings file. The tests cover values returned unchanged, date-format
 * rewriting, values containing characters forbidden in file names, and missing files or keys
 * falling back to the default.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace ShellArchive.Tests
{
    /// <summary>
    /// Calls Program.getValueFromOptions as Main does, against a settings file in a fresh HOME.
    /// One class, since HOME is process-wide.
    /// </summary>
    public class OptionsTests : IDisposable
    {
        /// <summary>
        /// A random name under the temp path gives each test instance its own directory.
        /// </summary>
        private readonly string home = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Saved so Dispose can restore it; if HOME was unset this is null, and setting null
        /// removes the variable again.
        /// </summary>
        private readonly string previousHome = Environment.GetEnvironmentVariable("HOME");

        public OptionsTests()
        {
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HOME", previousHome);
            Directory.Delete(home, true);
        }

        /// <summary>
        /// Overwrites the whole file on each call, so a later call in the same test replaces the
        /// earlier lines.
        /// </summary>
        private void WriteSettings(params string[] lines)
        {
            string settingsDirectory = Path.Combine(home, "Documents", "Dravora Shell Archive");
            Directory.CreateDirectory(settingsDirectory);
            File.WriteAllLines(Path.Combine(settingsDirectory, "Dravora Shell Archive Settings.txt"), lines);
        }

        private static string GetValueFromOptions(string argument, string defaultValue)
        {
            // Found by name with NonPublic and Static flags; if the method is renamed, this is
            // null and Invoke throws.
            MethodInfo method = Assembly.Load("ShellArchive").GetType("ShellArchive.Program")
                .GetMethod("getValueFromOptions", BindingFlags.NonPublic | BindingFlags.Static);
            return (string)method.Invoke(null, new object[] { argument, defaultValue });
        }

        [Fact]
        public void ValuesAreReturnedAsWritten()
        {
            WriteSettings("directoryName=Old Versions", "prefix=", "suffix=_");

            Assert.Equal("Old Versions", GetValueFromOptions("directoryName", "00-ARCHIVE"));
            Assert.Equal("", GetValueFromOptions("prefix", "WA-"));
            Assert.Equal("_", GetValueFromOptions("suffix", "--"));
        }

        [Fact]
        public void DateFormatIsLowerCasedWithMonthsInUpperCase()
        {
            WriteSettings("dateFormat=YYYY.MM.DD");
            // "YYYY.MM.DD" becomes "yyyy.MM.dd": letters are lower-cased except M, which stays
            // upper-case.
            Assert.Equal("yyyy.MM.dd", GetValueFromOptions("dateFormat", "yyyy-MM-dd"));

            WriteSettings("dateFormat=");
            // An empty date format gives the default, unlike the empty prefix returned as ""
            // above.
            Assert.Equal("yyyy-MM-dd", GetValueFromOptions("dateFormat", "yyyy-MM-dd"));
        }

        [Fact]
        public void CharactersNotAllowedInFileNamesFallBack()
        {
            foreach (char c in "/\\<>|:?*\"")
            {
                WriteSettings("prefix=A" + c);
                Assert.Equal("WA-", GetValueFromOptions("prefix", "WA-"));
            }
        }

        [Fact]
        public void MissingFileOrLineFallsBack()
        {
            // No settings file exists yet here.
            Assert.Equal("00-ARCHIVE", GetValueFromOptions("directoryName", "00-ARCHIVE"));

            WriteSettings("prefix=X-");
            Assert.Equal("00-ARCHIVE", GetValueFromOptions("directoryName", "00-ARCHIVE"));
        }
    }
}
