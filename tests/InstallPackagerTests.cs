/*
 * Runs SuiteUpdatePackager.exe under mono with TMPDIR pointed at a new temporary folder, then
 * reads the output of the program it launches to learn which folder that program ran from and
 * which arguments it got. Both tests end by checking that the temporary folder is empty again.
 */
using System;
using System.IO;
using System.Diagnostics;
using Xunit;

namespace InstallPackager
{
    public class InstallPackagerTests
    {
        /// <summary>
        /// Starts SuiteUpdatePackager.exe with mono and TMPDIR at tempFolder.
        /// </summary>
        private static Process Start(string tempFolder, params string[] args)
        {
            var startInfo = new ProcessStartInfo("mono", ["SuiteUpdatePackager.exe", .. args]) { RedirectStandardOutput = true };
            // TMPDIR decides where the packager makes its folder, so each test checks a directory
            // it owns.
            startInfo.Environment["TMPDIR"] = tempFolder;
            return Process.Start(startInfo);
        }

        /// <summary>
        /// Runs the packager; checks SuiteUpdate.exe ran inside tempFolder and returns its arguments.
        /// </summary>
        private static string[] Run(string tempFolder, params string[] args)
        {
            using (Process packager = Start(tempFolder, args))
            {
                string[] lines = packager.StandardOutput.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries);
                // The first output line is the folder SuiteUpdate.exe ran from, and its parent
                // must be tempFolder, so it ran in a subfolder the packager made there.
                Assert.Equal(tempFolder, Path.GetDirectoryName(lines[0]));
                return lines[1..];
            }
        }

        [Fact]
        public void StartsSuiteUpdateWithTheArgumentsThenDeletesItsFolder()
        {
            string tempFolder = Directory.CreateTempSubdirectory().FullName;
            Assert.Empty(Run(tempFolder));
            // Two arguments come back as the one line "a b c", so SuiteUpdate.exe got them as a
            // single argument.
            Assert.Equal(["a b c"], Run(tempFolder, "a", "b c"));
            Assert.Empty(Directory.GetFileSystemEntries(tempFolder));
        }

        [Fact]
        public void ShowsTheExceptionWhenSuiteUpdateCannotStartThenDeletesItsFolder()
        {
            // Mono can't start a program whose path holds a double quote.
            string tempFolder = Directory.CreateTempSubdirectory("\"").FullName;
            using (Process packager = Start(tempFolder))
            {
                // With --sync, xdotool waits until a visible window titled exactly OK appears, so
                // the folder is checked while that window is open.
                Process.Start("xdotool", "search --sync --onlyvisible --name ^OK$").WaitForExit();
                Assert.NotEmpty(Directory.GetFileSystemEntries(tempFolder));
                Process.Start("xdotool", "key Return").WaitForExit();
                // No output means SuiteUpdate.exe never ran.
                Assert.Empty(packager.StandardOutput.ReadToEnd());
                packager.WaitForExit();
            }
            Assert.Empty(Directory.GetFileSystemEntries(tempFolder));
        }
    }
}
