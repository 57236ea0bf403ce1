using System;
using System.IO;
using Xunit;

// Some tests set environment variables, which is not safe while tests on other threads read them.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BririMex.Tests
{
    /// <summary>
    /// The jobs that need no outside service, called through the component as the host gets it.
    /// </summary>
    public class LocalJobsTests
    {
        private readonly ICTSExtensions mobjExt = new WELVANIXExtensions();

        [Fact]
        public void CreateNewGuid_Gives32HexDigitsEachTimeNew()
        {
            string strFirst = mobjExt.CreateNewGuid();
            Assert.Matches("^[0-9a-f]{32}$", strFirst);
            // The two calls must differ, so the value cannot be cached.
            Assert.NotEqual(strFirst, mobjExt.CreateNewGuid());
        }

        [Fact]
        public void FormatPhoneNumber_SplitsTenCharacters()
        {
            // Ten characters are split 3-3-4.
            Assert.Equal("555-123-4567", mobjExt.FormatPhoneNumber("5551234567"));
        }

        [Fact]
        public void FormatPhoneNumber_OtherLengthsComeBackUnchanged()
        {
            Assert.Equal("1234567", mobjExt.FormatPhoneNumber("1234567"));
            // An already formatted number has 12 characters, so it is left as is. Null passes
            // through.
            Assert.Equal("555-123-4567", mobjExt.FormatPhoneNumber("555-123-4567"));
            Assert.Null(mobjExt.FormatPhoneNumber(null));
        }

        [Fact]
        public void Versions_AssemblyVersionAndProductDate()
        {
            Assert.Equal(typeof(WELVANIXExtensions).Assembly.GetName().Version.ToString(), mobjExt.GetDLLVersion());
            // The product version is a fixed date, not the assembly version.
            Assert.Equal("20161013", mobjExt.GetProductVersion());
        }

        [Fact]
        public void MachineAndUserName_ComeFromTheEnvironment()
        {
            Assert.Equal(Environment.MachineName, mobjExt.GetMachineName());
            Assert.Equal(Environment.UserName, mobjExt.GetUserName());
        }

        [Fact]
        public void Folders_ExpandTheirVariablesWithATrailingBackslash()
        {
            // These variables stay set for the rest of the test process, which is why parallel
            // runs are turned off at the top of this file.
            Environment.SetEnvironmentVariable("PUBLIC", "/srv/public");
            Environment.SetEnvironmentVariable("APPDATA", "/home/jdoe/appdata");
            Environment.SetEnvironmentVariable("ALLUSERSPROFILE", "/srv/programdata");
            // A backslash is appended whatever separator the value uses, e.g. "/srv/public" gives
            // "/srv/public\".
            Assert.Equal("/srv/public\\", mobjExt.GetFolderPublic());
            Assert.Equal("/home/jdoe/appdata\\", mobjExt.GetFolderAppData());
            Assert.Equal("/srv/programdata\\", mobjExt.GetFolderAllUsers());
        }

        [Fact]
        public void SettingsFile_IsFoundUnderAllUsersAndRead()
        {
            // A fresh temp folder keeps a real settings file from being read or overwritten.
            string strAllUsers = Path.Combine(Path.GetTempPath(), "bririmex-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("ALLUSERSPROFILE", strAllUsers);
            string strFolder = mobjExt.GetShepherdsStaffAppDataFolder();
            string strINI = mobjExt.GetShepherdsStaffINIPathAndName();
            Assert.Equal(strAllUsers + "\\RENVATRA Shepherds Staff 8\\", strFolder);
            Assert.Equal(strFolder + "STAFF8.INI", strINI);

            Directory.CreateDirectory(strFolder);
            // The key-name getters include the equals sign, as the lines read back below show.
            File.WriteAllText(strINI, "[Database]\n" + mobjExt.GetShepherdsStaffKeyName_DatabasePath() + "/srv/staff\n" + mobjExt.GetShepherdsStaffKeyName_DatabaseName() + "STAFF8.MDB\n");
            using (StreamReader objReader = WELVANIXExtensions.OpenINIFileForRead(strINI))
            {
                Assert.Equal("[Database]", objReader.ReadLine());
                Assert.Equal("DatabasePath=/srv/staff", objReader.ReadLine());
                Assert.Equal("DatabaseName=STAFF8.MDB", objReader.ReadLine());
            }
        }

        [Fact]
        public void OpenINIFileForRead_MissingFileGivesNull()
        {
            // The folder does not exist, and the result is null rather than an exception.
            Assert.Null(WELVANIXExtensions.OpenINIFileForRead(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "STAFF8.INI")));
        }
    }
}
