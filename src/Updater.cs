using System;
using System.Net;
using System.Windows.Forms;

namespace UpdateSearch
{
    class Updater
    {
        static string v;
        static string fileName;
        static bool allow = true;
        /// <summary>
        /// Only a version-text check changes this flag, and an executable download leaves it as it
        /// was.
        /// </summary>
        public static bool updateEnabled = false;

        /// <summary>
        /// type true fetches version text into Update.txt and false fetches Update.exe, both into
        /// the user profile, overwriting any earlier file.
        /// </summary>
        public static string UpdateCheck(string myversion, string Url, bool type)
        {
            // While a check is running, another call gets the last stored result without
            // downloading, which is null before any check finishes.
            if (allow == true)
            {
                allow = false;

                // Connect to server and download specified file
                try
                {
                    // Define name of downloaded file and path
                    if (type == true)
                        fileName = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + @"\Update.txt";
                    else if (type == false)
                        fileName = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + @"\Update.exe";

                    // Start download
                    using (WebClient web = new WebClient())
                        web.DownloadFile(Url, fileName);
                    if (System.IO.File.Exists(fileName))
                    {
                        if (type == true)
                        {
                            // Check for right format of version info
                            try
                            {
                                double newestVersion = double.Parse(System.IO.File.ReadAllText(fileName));
                                // If either value fails to parse, the check ends as "Invalid
                                // response!", even when only myversion is malformed.
                                double currentVersion = double.Parse(myversion);

                                // It has right format, now check for new version
                                if (System.IO.File.ReadAllText(fileName) == myversion | newestVersion == currentVersion)
                                {
                                    // Already updated
                                    v = System.IO.File.ReadAllText(fileName);
                                    // Text "1.0" against myversion "1" parses to 1.0 twice, so it
                                    // counts as current.
                                    updateEnabled = false;
                                }
                                else
                                {
                                    // Newer version is here!
                                    v = System.IO.File.ReadAllText(fileName);
                                    // Any other value, lower or higher, enables the update.
                                    updateEnabled = true;
                                }
                            }
                            catch
                            {
                                // Response is in wrong format, so it is not a version info
                                v = "Invalid response!";
                                updateEnabled = false;
                            }
                        }
                        else if (type == false)
                        {
                            // There is no way how to check file content, so it is considered as valid
                            v = "Download Finished!";
                            System.Diagnostics.Process.Start(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + @"\Update.exe");
                        }
                    }
                    else
                    {
                        v = "Connection to server failed! #1";
                    }
                }
                catch
                {
                    // "#1" means the file was missing after the download, and "#2" means an
                    // exception was thrown.
                    v = "Connection to server failed! #2";
                }
                allow = true;
                return v;
            }
            else
            {
                return v;
            }
        }
    }
}
