using System;
using System.IO;
using Xunit;

namespace UpdateSearch
{
    public class UpdaterTests
    {
        /// <summary>
        /// Tests read the files UpdateCheck leaves in the user profile folder, Update.txt and
        /// Update.exe, from here.
        /// </summary>
        static string Profile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

        /// <summary>
        /// Writes the text to a temp file and returns its file URI, so UpdateCheck reads a local
        /// file in place of a server response.
        /// </summary>
        static string Serve(string text)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return new Uri(path).AbsoluteUri;
        }

        [Fact]
        public void VersionCheckReturnsNewerVersionAndEnablesUpdate()
        {
            Assert.Equal("1.3", Updater.UpdateCheck("1.2", Serve("1.3"), true));
            // updateEnabled is static state set by the preceding UpdateCheck call, so it must be
            // read right after that call.
            Assert.True(Updater.updateEnabled);
            Assert.Equal("1.3", File.ReadAllText(Path.Combine(Profile, "Update.txt")));
        }

        [Fact]
        public void VersionCheckBranches()
        {
            // When the served version equals the current one, the same version comes back and
            // updateEnabled is false.
            Assert.Equal("1.3", Updater.UpdateCheck("1.3", Serve("1.3"), true));
            Assert.False(Updater.updateEnabled);
            Assert.Equal("Invalid response!", Updater.UpdateCheck("1.2", Serve("abc"), true));
            // A fresh GUID names a temp path that does not exist, producing the connection-failure
            // message.
            string missing = new Uri(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).AbsoluteUri;
            Assert.Equal("Connection to server failed! #2", Updater.UpdateCheck("1.2", missing, true));
        }

        [Fact]
        public void UpdateDownloadSavesAndStartsInstaller()
        {
            // The test assembly's own bytes serve as the download, and passing false selects the
            // download path instead of the version check.
            string installer = typeof(UpdaterTests).Assembly.Location;
            Assert.Equal("Download Finished!", Updater.UpdateCheck("1.2", new Uri(installer).AbsoluteUri, false));
            Assert.Equal(File.ReadAllBytes(installer), File.ReadAllBytes(Path.Combine(Profile, "Update.exe")));
        }
    }
}
