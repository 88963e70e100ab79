/*
 * Checks the config.ini rules of Config and Helpers against the files and environment that the
 * TestPlace base sets up. The tests cover four rules: a repeated key is read from its first line,
 * each WriteNewConfig call leaves one more backup and writes defaults, IsISGConfigred needs all
 * four keys, and IsFFMPEGSetup finds ffmpeg only through PATH.
 */
using QuameRex.Models;
using QuameRex.Utilities;
using System;
using System.IO;
using Xunit;

namespace QuameRex.Tests
{
    public class ConfigRulesTests : TestPlace
    {
        [Fact]
        public void KeysAreReadFirstMatchFirst()
        {
            // The test expects a value holding a second '=' (a=b) to read as null, and expects a
            // key missing from the file, storage-id here, to read as null as well.
            WriteConfig("app-id = first", "app-id = second", "auth-token = a=b");
            var config = new Config();
            Assert.Equal("first", config.GetAppId(true));
            Assert.Null(config.GetAuthToken(true));
            Assert.Null(config.GetStorageId(true));
        }

        [Fact]
        public void WriteNewConfigBacksUpEachTime()
        {
            // Backups go under the machine's common application data, outside Work, so the count
            // is taken relative to whatever files are already there.
            string backups = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Evsaria/ValviraStorageGateway/Data/ConfigBackups");
            WriteConfig("app-id = old");
            int before = Directory.Exists(backups) ? Directory.GetFiles(backups).Length : 0;

            Assert.True(new Config().WriteNewConfig());
            Assert.True(new Config().WriteNewConfig());

            Assert.Equal(before + 2, Directory.GetFiles(backups).Length);
            // The rewritten file holds the default sleep-time, so the old app-id line is not kept
            // as the whole content.
            Assert.Contains("sleep-time = 5", File.ReadAllText(ConfigFile));
        }

        [Fact]
        public void ConfiguredNeedsEveryKey()
        {
            WriteConfig("app-id = a", "storage-id = s", "valvira-url = http://127.0.0.1:1", "auth-token = t");
            Assert.True(Helpers.IsISGConfigred());

            // This is the same set of keys as above with storage-id left out, which alone is
            // enough to make the check fail.
            WriteConfig("app-id = a", "valvira-url = http://127.0.0.1:1", "auth-token = t");
            Assert.False(Helpers.IsISGConfigred());
        }

        [Fact]
        public void TranscodersAreFoundOnPath()
        {
            // PlainPath is expected to hold no ffmpeg, so the check must fail before the fake one
            // is added.
            Assert.False(Helpers.IsFFMPEGSetup());

            string tools = Path.Combine(Work, "tools");
            Directory.CreateDirectory(tools);
            File.WriteAllText(Path.Combine(tools, "ffmpeg"), "#!/bin/sh\necho ffmpeg version 6\n");
            // The fake ffmpeg is a shell script that prints a version line. It has to be marked
            // executable, and the ':' separator below assumes a Unix-style PATH.
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(tools, "ffmpeg")).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", tools + ":" + PlainPath);
            try
            {
                Assert.True(Helpers.IsFFMPEGSetup());
            }
            finally
            {
                // PATH is restored even when the assertion fails, so later tests start from
                // PlainPath again. This is reliable only because TestPlace turns off parallel test
                // runs.
                Environment.SetEnvironmentVariable("PATH", PlainPath);
            }
        }
    }
}
