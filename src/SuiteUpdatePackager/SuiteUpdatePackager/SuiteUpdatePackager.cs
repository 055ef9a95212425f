using System;
using System.IO;
using System.Security.Principal;
using System.Diagnostics;
using System.IO.Compression;
using System.Reflection;

namespace InstallPackager
{
    /// <summary>
    /// Unpacks the embedded SuiteUpdate archive into a fresh temp folder, runs SuiteUpdate.exe from
    /// it, then deletes the folder.
    /// </summary>
    class InstallPackager
    {
        static void Main(string[] args)
        {
            // get temp folder
            string tempFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // A random name per run keeps concurrent runs apart and gives extraction an empty
            // folder, so no entry clashes with an existing file.
            Directory.CreateDirectory(tempFolder);
            // unzip SuiteUpdate to temp Folder
            UnZipSuiteUpdate(tempFolder);

            // launch SuiteUpdate.exe
            if (args.Length == 0)
            {
                LaunchSuiteUpdate(tempFolder);
            }
            else
            {
                LaunchSuiteUpdate(tempFolder, String.Join(" ", args));
            }
            Directory.Delete(tempFolder, true);
        }

        /// <summary>
        /// 获取当前用户是否具有管理员权限
        /// </summary>
        /// <returns></returns>
        private static bool AdministratorPrivilege()
        {
            bool result = false;
            using (WindowsIdentity current = WindowsIdentity.GetCurrent())
            {
                result = new WindowsPrincipal(current).IsInRole(WindowsBuiltInRole.Administrator);
            }
            return result;
        }
        /// <summary>
        /// Unzip SuiteUpdate to temp folder
        /// </summary>
        /// <param name="tempFolder"></param>
        private static void UnZipSuiteUpdate(string tempFolder)
        {
            using (Stream packFile = Assembly.GetExecutingAssembly().GetManifestResourceStream("SuiteUpdatePackager.Resources.SuiteUpdate.zip"))
            {
                // Open the zip file in read mode.
                using (ZipArchive unArchive = new ZipArchive(packFile, ZipArchiveMode.Read, leaveOpen: true))
                {
                    unArchive.ExtractToDirectory(tempFolder);
                }
            }
        }

        /// <summary>
        /// Launch SuiteUpdate.exe from temp folder
        /// </summary>
        /// <param name="executableFolder"></param>
        /// <param name="cmdArguments"></param>
        private static void LaunchSuiteUpdate(string executableFolder, string cmdArguments = "")
        {
            Process suiteUpdateProcess = new Process();
            var startInfo = new ProcessStartInfo();
            startInfo.FileName = Path.Combine(executableFolder, "SuiteUpdate.exe");
            if (cmdArguments != string.Empty)
                startInfo.Arguments = "\"" + cmdArguments + "\"";
            try
            {
                // Start the process with the info we specified.
                // Call WaitForExit; the process is disposed afterwards.
                suiteUpdateProcess = Process.Start(startInfo);
                // Blocking here keeps the extracted files in place until SuiteUpdate.exe has
                // exited.
                suiteUpdateProcess.WaitForExit();
            }
            catch (Exception e)
            {
               // The error is shown rather than rethrown, so Main still goes on to delete the temp
               // folder.
               System.Windows.Forms.MessageBox.Show("Exception: " + e);
            }
            finally
            {
                suiteUpdateProcess.Dispose();
            }
           
        }
    }
}
