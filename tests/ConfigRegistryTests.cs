using System;
using System.IO;
using System.Linq;
using PrintReceiverStarter.Properties;
using Xunit;

namespace PrintReceiverStarter.Tests
{
    /// <summary>
    /// Mono's Common Files folder is "", so the install folder lies under a fresh current folder.
    /// </summary>
    public class ConfigRegistryTests : IDisposable
    {
        private readonly string previousFolder = Directory.GetCurrentDirectory();
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly ConfigRegistry registry = new ConfigRegistry();

        public ConfigRegistryTests()
        {
            Directory.CreateDirectory(folder);
            // Field initialisers, registry among them, run before this line, under the previous
            // current folder.
            Directory.SetCurrentDirectory(folder);
        }

        public void Dispose()
        {
            // Restore first, so that the folder to delete is no longer the current one.
            Directory.SetCurrentDirectory(previousFolder);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Interleaves date and volume by character: "20261213" with "ABCDEFGH" gives
        /// "{2A0B2C6D1E2F1G3H", then the two suffixes. Volume must be at least as long as date.
        /// </summary>
        private static string TrialValue(string date, string volume)
        {
            string value = "{";
            for (int i = 0; i < date.Length; i++)
            {
                value += date[i].ToString() + volume[i];
            }
            return value + ConfigRegistry.REG_VALUE_DATE_A + Resources.TXT_TRIAL_KEY_B;
        }

        [Fact]
        public void SettingsStoreKeepsOneEnableEntry()
        {
            // With nothing saved yet the load gives null, not the default.
            Assert.Null(registry.LoadRegistryString(ConfigRegistry.REG_VALUE_ENABLE, "default"));
            registry.SaveRegistryString(ConfigRegistry.REG_VALUE_ENABLE, "value");
            Assert.Equal("value", registry.LoadRegistryString(ConfigRegistry.REG_VALUE_ENABLE, "default"));
            // Saving any name ending in REG_VALUE_ENABLE_FIX replaces the enable entry. Its load
            // then gives the other entry's file path, and that file holds the value.
            string other = "{other" + ConfigRegistry.REG_VALUE_ENABLE_FIX;
            registry.SaveRegistryString(other, "other value");
            string path = registry.LoadRegistryString(ConfigRegistry.REG_VALUE_ENABLE, "default");
            Assert.EndsWith(other, path);
            Assert.Equal("other value", File.ReadAllText(path));
        }

        [Fact]
        public void TrialValueLoadsOnlyOnThisDrive()
        {
            string value = TrialValue("20261213", ConfigRegistry.DRIVE_NUMBER);
            registry.SaveRegistryString_T(ConfigRegistry.REG_VALUE_TRIAL, value);
            Assert.Equal(value, registry.LoadRegistryString_T(ConfigRegistry.REG_VALUE_TRIAL, "default"));
            // The same date with another volume number must load as the default.
            registry.SaveRegistryString_T(ConfigRegistry.REG_VALUE_TRIAL, TrialValue("20261213", "ZZZZZZZZ"));
            Assert.Equal("default", registry.LoadRegistryString_T(ConfigRegistry.REG_VALUE_TRIAL, "default"));
            registry.RemoveRegistryKey_T();
            // After the key is removed the load gives null again.
            Assert.Null(registry.LoadRegistryString_T(ConfigRegistry.REG_VALUE_TRIAL, "default"));
        }

        [Fact]
        public void NamesComeFromTheDriveSerial()
        {
            string serial = ConfigRegistry.DRIVE_NUMBER;
            Assert.NotEqual("", serial);
            // The enable name is "{", the drive serial reversed, then REG_VALUE_ENABLE_FIX.
            Assert.Equal("{" + new string(serial.Reverse().ToArray()) + ConfigRegistry.REG_VALUE_ENABLE_FIX, ConfigRegistry.REG_VALUE_ENABLE);
            string value = TrialValue("20261213", serial);
            // true picks the date characters, false the volume characters.
            Assert.Equal("20261213", ConfigRegistry.getDateOrVolumeNum(value, true));
            Assert.Equal(serial, ConfigRegistry.getDateOrVolumeNum(value, false));
        }
    }
}
