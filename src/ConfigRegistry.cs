/*
 * Stores license and trial values as small UTF-8 files in hidden folders under the common program
 * files directory, and reads them back. Every save, load and remove first resolves the base folder
 * through ReadInstallPath, then works in one of two fixed subfolders: REG_SUBKEY for main values
 * and REG_SUBKEY_TRIAL for trial values. File names and contents are tied to the C: volume serial
 * number read through WMI. REG_VALUE_ENABLE embeds that serial reversed, and a trial load accepts
 * a value only when getDateOrVolumeNum recovers the same serial from it. Public methods without
 * the FromFile suffix just forward to their FromFile counterparts.
 */
using System;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Management;
using PrintReceiverStarter.Properties;


namespace PrintReceiverStarter
{
    /// <summary>
    /// Configuration class: class to handle stored settings files
    /// </summary>
    public sealed class ConfigRegistry
    {

        private const string REG_DRIVER_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{52560F85-2B82-4345-94EE-4F780174F4DE}";
        /// <summary>
        /// Relative subfolder for main value files; because of its backslash, Path.Combine makes it
        /// two nested folders below the base path.
        /// </summary>
        private static string REG_SUBKEY = @"{9E5A0EAF-EDA8-4f94-B0F9-E6B9A866663F}\{8C7B5D20-1901-444d-91A2-A8717C2813F5}";
        /// <summary>
        /// Relative subfolder for trial value files; it shares its first folder with REG_SUBKEY.
        /// </summary>
        private static string REG_SUBKEY_TRIAL = @"{9E5A0EAF-EDA8-4f94-B0F9-E6B9A866663F}\{C314B40D-A8D1-4219-BB92-D61410B361C7}";
        /// <summary>
        /// Fixed name of the trial file that RemoveRegistryKey_TFromFile deletes.
        /// </summary>
        public static string REG_VALUE_TRIAL = "{30CF7FD7-DCFB-4c75-81B0-0E237B16A95B}";
        /// <summary>
        /// Suffix shared by main value file names; the save and load methods find such files with
        /// the pattern "*" plus this suffix.
        /// </summary>
        public static string REG_VALUE_ENABLE_FIX = "-51AA-4e16-AF96-E3438157E9F2}";

        /// <summary>
        /// Queries WMI for the C: logical disk on every read and returns its VolumeSerialNumber as
        /// text. Any failure is traced and yields an empty string, so callers never see an
        /// exception from here.
        /// </summary>
        private static string DriveSerialNumber
        {
            get
            {
                try
                {
                    using (ManagementObject mo =
                        new ManagementObject(@"win32_logicaldisk.deviceid=""c:""")) 
                    {
                        mo.Get();
                        return  mo["VolumeSerialNumber"].ToString();
                    }
                }catch(Exception e)
                {
                    Trace.WriteLine("DriveSerialNumber : " + e.Message);
                }
                return "";
            }
        }

        /// <summary>
        /// File name for this machine's main value: "{", then the serial reversed by getReverseVal,
        /// then REG_VALUE_ENABLE_FIX, so it matches the suffix pattern the save and load methods
        /// search for.
        /// </summary>
        public static string REG_VALUE_ENABLE
        {
            get
            {
                return "{" + getReverseVal(DriveSerialNumber) + REG_VALUE_ENABLE_FIX;
            }
        }
        public static string REG_VALUE_DATE
        {
            get
            {
                // The yyyymmdd text is returned literally; nothing in this class fills it in.
                return "{" + DriveSerialNumber + "-3B71-43b4-A0C4-yyyymmddA95B}";
            }
        }

        public static string REG_VALUE_DATE_A
        {
            get
            {
                // Middle fragment of REG_VALUE_DATE; getDateOrVolumeNum strips it before splitting
                // the characters.
                return "-3B71-43b4-A0C4";
            }
        }

        public static string DRIVE_NUMBER
        {
           get
           {
               return DriveSerialNumber;
           }
        }
        /// <summary>
        /// Builds the base folder path under common program files. On every call it passes the
        /// folder to the AccessControl helpers for "users" and "everyone" and to SetHiddenDir
        /// before returning it.
        /// </summary>
        private string ReadInstallPath()
        {
            string sCommon = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
            string sCommonPF = Path.Combine(sCommon, @"DORDARIO\DPP");
            AccessControl.SetAccessRuleDir(sCommonPF, "users");
            AccessControl.SetAccessRuleDir(sCommonPF, "everyone");
            AccessControl.SetHiddenDir(sCommonPF);
            return sCommonPF;
        }

       

        /// <summary>
        /// Reverses a string one character at a time, e.g. "12AB" gives "BA21"; an empty input
        /// gives an empty string.
        /// </summary>
        private static string  getReverseVal(string val)
        {
            char[] chs= val.ToCharArray();
            int i = chs.Length -1;
            string vals = "";
            for (; i >= 0; i--) vals += chs[i];
            return vals;
        }

        /// <summary>
        /// Remove the trial settings file
        /// </summary>
        public void RemoveRegistryKey_T()
        {
            RemoveRegistryKey_TFromFile();
        }
        /// <summary>
        /// Remove the trial settings file
        /// </summary>
        public void RemoveRegistryKey_TFromFile()
        {
            try
            {
                string commonPF = ReadInstallPath();
                string dir = Path.Combine(commonPF, REG_SUBKEY_TRIAL);
                string fileName = Path.Combine(dir, REG_VALUE_TRIAL);
                // Creates and prepares the trial folder if it is missing, so even a removal leaves
                // that folder in place.
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                    AccessControl.SetAccessRuleDir(dir, "users");
                    AccessControl.SetAccessRuleDir(dir, "everyone");
                    AccessControl.SetHiddenDir(dir);
                }
                // File.Delete does not throw when the file is absent, so removing twice is
                // harmless.
                File.Delete(fileName);
            }
            catch (Exception e)
            {
                Trace.WriteLine("RemoveRegistryKey_TFromFile:" + e.Message);
            }
        }
        /// <summary>
        /// Save a string to a trial settings file
        /// </summary>
        public void SaveRegistryString_T(string strField, string newVal)
        {
           SaveRegistryString_TFromFile(strField, newVal);
        }
        /// <summary>
        /// Save a string to a trial settings file
        /// </summary>
        public void SaveRegistryString_TFromFile(string strField, string newVal)
        {
            // Null arguments throw before the try block and so reach the caller; every later error
            // is only traced.
            if (strField == null) throw new ArgumentNullException();
            if (newVal == null) throw new ArgumentNullException();
           
            try
            {
                string commonPF = ReadInstallPath();
                string dir = Path.Combine(commonPF, REG_SUBKEY_TRIAL);
                string fileName = Path.Combine(dir, strField);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                    AccessControl.SetAccessRuleDir(dir, "users");
                    AccessControl.SetAccessRuleDir(dir, "everyone");
                    AccessControl.SetHiddenDir(dir);
                }
                // Only the Delete is conditional; the braced block below always runs, writing
                // newVal as UTF-8 and then setting the file's access rules and hidden state.
                if (File.Exists(fileName))
                    File.Delete(fileName);
                {
                    byte[] buff = System.Text.Encoding.UTF8.GetBytes(newVal);
                    File.WriteAllBytes(fileName, buff);

                    AccessControl.SetAccessRuleFile(fileName, "users");
                    AccessControl.SetAccessRuleFile(fileName, "everyone");
                    AccessControl.SetHiddenFile(fileName);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("SaveRegistryString_TFromFile:" + e.Message);
            }
        }
        /// <summary>
        /// Save a string to a settings file
        /// </summary>
        public void SaveRegistryString(string strField, string newVal)
        {
           SaveRegistryStringFromFile(strField, newVal);
        }
        /// <summary>
        /// Save a string to a settings file
        /// </summary>
        public void SaveRegistryStringFromFile(string strField, string newVal)
        {
            if (strField == null) throw new ArgumentNullException();
            if (newVal == null) throw new ArgumentNullException();
          
            try
            {
                string commonPF = ReadInstallPath();
                string dir = Path.Combine(commonPF, REG_SUBKEY);
                string fileName = Path.Combine(dir, strField);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                    AccessControl.SetAccessRuleDir(dir, "users");
                    AccessControl.SetAccessRuleDir(dir, "everyone");
                    AccessControl.SetHiddenDir(dir);
                }

                // Before writing, deletes every file in the main folder whose name ends with
                // REG_VALUE_ENABLE_FIX, whatever strField is. Afterward at most one such file
                // remains: the new one if strField has that suffix, none otherwise.
                string[] otherFiles = Directory.GetFiles(dir, "*" + REG_VALUE_ENABLE_FIX);
                foreach (string fl in otherFiles)
                {
                    File.Delete(fl);
                }
                {
                    byte[] buff = System.Text.Encoding.UTF8.GetBytes(newVal);
                    File.WriteAllBytes(fileName, buff);
                    AccessControl.SetAccessRuleFile(fileName, "users");
                    AccessControl.SetAccessRuleFile(fileName, "everyone");
                    AccessControl.SetHiddenFile(fileName);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("SaveRegistryStringFromFile:" + e.Message);
            }
        }
        /// <summary>
        /// Get the associated string from a trial settings file
        /// </summary>
        public string LoadRegistryString_T(string strField, string strDefault)
        {
            return LoadRegistryString_TFromFile(strField, strDefault);
        }

        /// <summary>
        /// Get the associated string from a trial settings file
        /// </summary>
        public string LoadRegistryString_TFromFile(string strField, string strDefault)
        {
            if (strField == null) throw new ArgumentNullException();
            if (strDefault == null) throw new ArgumentNullException();

            string result = strDefault;

            try
            {
                string commonPF = ReadInstallPath();
                string registFilePath = Path.Combine(commonPF, REG_SUBKEY_TRIAL);
                string registFileName = Path.Combine(registFilePath, strField);
                // A missing trial file returns null rather than strDefault, so callers can receive
                // either.
                if (!File.Exists(registFileName))
                {
                    return null;
                }
                byte[] buff = File.ReadAllBytes(registFileName);
                if (buff.Length > 0)
                {
                    string strReadValue = System.Text.Encoding.UTF8.GetString(buff);
                    // Accepts the stored text only when its odd-positioned characters, after
                    // stripping, equal the current volume serial. Otherwise, and also on an empty
                    // file or any error, strDefault is returned.
                    string tempVolume = getDateOrVolumeNum(strReadValue, false);
                    if (tempVolume.Equals(DRIVE_NUMBER))
                    {
                        return strReadValue;
                    }
                    
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("LoadRegistryString_TFromFile:" + e.Message);
            }
            return result;
        }

        /// <summary>
        /// Removes every REG_VALUE_DATE_A, Resources.TXT_TRIAL_KEY_B and "{" by replacing each with
        /// Resources.TXT_EMPTY, then keeps alternate characters: even indexes when isDate is true,
        /// odd ones otherwise. E.g. stripped text "a1b2c3" gives "abc" for isDate and "123"
        /// otherwise, which separates two values interleaved character by character.
        /// </summary>
        public static string getDateOrVolumeNum(string value, bool isDate)
        {
            string tempValue = value.Replace(REG_VALUE_DATE_A, Resources.TXT_EMPTY);
            tempValue = tempValue.Replace(Resources.TXT_TRIAL_KEY_B, Resources.TXT_EMPTY);
            tempValue = tempValue.Replace("{", Resources.TXT_EMPTY);
            char[] tempChars = tempValue.ToCharArray();
            string returnvalue = "";
            for (int i = 0; i < tempChars.Length; i++)
            {
                if (isDate)
                {
                    if (i % 2 == 0)
                    {
                        returnvalue += tempChars[i];
                    }
                }
                else
                {
                    if (i % 2 != 0)
                    {
                        returnvalue += tempChars[i];
                    }
                }

            }
            return returnvalue;
        }
        /// <summary>
        /// Get the associated string from a settings file
        /// </summary>
        public string LoadRegistryString(string strField, string strDefault)
        {
            return LoadRegistryStringFromFile(strField, strDefault);
        }

        /// <summary>
        /// Get the associated string from a settings file
        /// </summary>
        public string LoadRegistryStringFromFile(string strField, string strDefault)
        {
            if (strField == null) throw new ArgumentNullException();
            if (strDefault == null) throw new ArgumentNullException();

            string result = strDefault;

            try
            {
                string commonPF = ReadInstallPath();
                string registFilePath = Path.Combine(commonPF, REG_SUBKEY);
                // A missing main folder returns null, not strDefault.
                if (!Directory.Exists(registFilePath))
                {
                    return null;
                }
                string registFileName = Path.Combine(registFilePath, strField);

                // Only files ending in REG_VALUE_ENABLE_FIX are examined, so a strField without
                // that suffix never matches and strDefault is returned.
                string[] otherFiles = Directory.GetFiles(registFilePath, "*" + REG_VALUE_ENABLE_FIX);
                
                foreach (string fileName in otherFiles)
                {
                    // Full paths are compared with case-sensitive string equality; on a match, a
                    // non-empty file's UTF-8 content becomes the result.
                    if (fileName.Equals(registFileName))
                    {
                        byte[] buff = File.ReadAllBytes(registFileName);
                        if (buff.Length > 0)
                        {
                            result = System.Text.Encoding.UTF8.GetString(buff);
                        }
                    }
                    else
                    {
                        // Any other suffix file makes the method return that file's full path
                        // instead of a value. Because the order of GetFiles results is not fixed,
                        // this can happen before or after the matching file is read.
                        return fileName;
                    }
                    
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("LoadRegistryStringFromFile:" + e.Message);
            }
            return result;
        }
    }
};
