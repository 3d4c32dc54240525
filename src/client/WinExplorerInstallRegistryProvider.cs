/*
 * Locates the shell client's install folder and its third-party folder on disk. The install path
 * is the InstallLocation value under a registry key, read from the local machine hive first and
 * the current user hive second. The bin, JRE and help paths are built on top of that install path.
 * The third-party folder is found by walking up from the executing assembly's folder, with the
 * registry install location as a fallback. Every property recomputes its value on each read.
 */
using System;
using Microsoft.Win32;
using com.ibm.team.foundation.core.client;
using System.IO;
using System.Reflection;
using com.ibm.team.RTC.NET.diagnostic;

namespace com.ibm.team.foundation.core.explorer.client
{
    /// <remarks>
    /// Changes to this class should be mirrored in Admin/Config windows client,
    /// as there is similar implementation.
    /// </remarks>
    internal class WinExplorerInstallRegistryProvider : IInstallRegistryProvider
    {
        /// <summary>
        /// Folder name checked both while climbing from the binary and under the registry install
        /// location; JREBinPath repeats it as a literal.
        /// </summary>
        private const string tpFolderName = "3rd Party";

        public string InstallRegKey
        {
            get { return @"SOFTWARE\IBM\RTC Winshell Client\"; }
        }

        public string InstallPath
        {
            get { return GetInstallPath(); }
        }

        public string ThirdPartyFolderPath
        {
            get { return Get3rdPartyFolderPath(); }
        }

        public string InstallBinPath
        {
            // When no install location is registered, InstallPath is empty and Path.Combine yields
            // the relative path "bin".
            get { return Path.Combine(InstallPath, "bin"); }
        }

        public string JREBinPath
        {
            get { return Path.Combine(InstallPath, @"3rd Party\jre\bin"); }
        }

        public string HelpPath
        {
            get { return Path.Combine(InstallPath, @"help"); }
        }

        /// <summary>
        /// Returns the 3rd Party folder.
        /// </summary>
        /// <exception cref="Exception">If directory cannot be found</exception>
        /// <remarks>
        /// This fuction will look up first if the current assembly is in a sub folder 
        /// of a 3rd Party folder. If true, that is the 3rd Party folder returned. 
        /// If not, it looks up in the registry for an InstallLocation value 
        /// and then append to this value the string we are using for the 3rd Party folders
        /// </remarks>
        private string Get3rdPartyFolderPath()
        {
            // we are looking for the three party folder.  The two possible place
            // to find it will be either in the install location (found in the registry),
            // or in it's location from one of the RTC binaries.
            //
            // we can look and see if we are in a directory tree that looks like we are a descendant
            // of the 3rd party folder.  Get our current directory and then crawl up the
            // tree looking for 3rd Party. If this exists then this is the directory we
            // want to use.

            string currentBinary = Assembly.GetExecutingAssembly().Location;
            FileInfo fileInfo = new FileInfo(currentBinary);

            DirectoryInfo folder = fileInfo.Directory;

            // Climbs to the drive root. For a binary in C:\A\bin it checks C:\A\bin\3rd Party,
            // then C:\A\3rd Party, then C:\3rd Party; the first folder that exists wins.
            while (folder != null)
            {
                string checkFolder = Path.Combine(folder.FullName, tpFolderName);

                if (Directory.Exists(checkFolder))
                {
                    return checkFolder;
                }

                // Parent is null at the root, which ends the loop.
                folder = folder.Parent;
            }

            // we did not find it in the binary path, so look in the Registry

            RegistryKey rk = Registry.LocalMachine.OpenSubKey(InstallRegKey);

            // The machine-wide key takes precedence. The user key is tried only when the machine
            // key is absent, not when the machine key lacks InstallLocation.
            if (rk == null)
            {
                rk = Registry.CurrentUser.OpenSubKey(InstallRegKey);
            }

            if (rk != null)
            {
                // The using block disposes whichever key was opened once the check is done.
                using (rk)
                {
                    // normalize 3rd party by adding directory to it

                    if (rk.GetValue("InstallLocation") != null)
                    {
                        string installPath = rk.GetValue("InstallLocation").ToString();
                        // The result is accepted only if the folder exists; otherwise control
                        // falls through to the exception below.
                        string tpFolder = Path.Combine(installPath, tpFolderName);

                        if (Directory.Exists(tpFolder))
                        {
                            return tpFolder;
                        }
                    }
                }
            }

            // The message carries the binary path from which the climb started.
            throw new Exception("Can not find 3rd party folder: " + currentBinary);
        }

        /// <summary>
        /// Uses the same hive order as above. A missing key or value yields an empty string instead
        /// of an exception, and the folder is not checked for existence.
        /// </summary>
        private string GetInstallPath()
        {
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(InstallRegKey);

            if (rk == null)
            {
                rk = Registry.CurrentUser.OpenSubKey(InstallRegKey);
            }

            if (rk != null)
            {
                using (rk)
                {
                    if (rk.GetValue("InstallLocation") != null)
                    {
                        return rk.GetValue("InstallLocation").ToString();
                    }
                }
            }

            return string.Empty;
        }
    }
}
