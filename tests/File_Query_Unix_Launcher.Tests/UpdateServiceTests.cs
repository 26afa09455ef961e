/*
 * Checks both outcomes of the update service: an old version must report a new version and give a
 * URL whose download matches the package file, while the newest version must report none.
 */
using System;
using System.IO;
using System.Net;
using File_Query_Unix_Launcher.com.meltavan.www;
using Xunit;

namespace File_Query_Unix_Launcher.Tests
{
    /// <summary>
    /// Runs against the update service stand-in that tests/run.sh starts with this newest version
    /// and package.
    /// </summary>
    public class UpdateServiceTests
    {
        /// <summary>
        /// Both values come from the environment and are null when it is unset.
        /// </summary>
        private static readonly string Newest = Environment.GetEnvironmentVariable("FQUL_UPDATE_VERSION");
        private static readonly string Package = Environment.GetEnvironmentVariable("FQUL_UPDATE_PACKAGE");

        [Fact]
        public void OlderVersionGetsThePackageAndNewestGetsNone()
        {
            var service = new ProgUpdateValidation();

            var url = service.GetUpdatePackageNoKey(10, "1.0.0", out bool foundNewVersion);
            Assert.True(foundNewVersion);
            Assert.Equal(File.ReadAllBytes(Package), new WebClient().DownloadData(url));

            // The returned URL is ignored here.
            service.GetUpdatePackageNoKey(10, Newest, out foundNewVersion);
            Assert.False(foundNewVersion);
        }
    }
}
