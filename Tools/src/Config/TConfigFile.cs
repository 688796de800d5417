/*
 * Reads and writes the appSettings entries of a .config file that sits beside the entry executable
 * or a given assembly path. The constructors are private, so instances come only from the static
 * Load methods or the static Create methods. The Load methods return null when the file is
 * missing. The Create methods first write an empty configuration with an appSettings element, and
 * return null when the file already exists. Set changes only existing keys and Add inserts only
 * new ones, and each saves the file at once.
 */
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Xml.Linq;

namespace Tools.Config
{
    public class TConfigFile
    {
        private Configuration _configuration;
        private KeyValueConfigurationCollection _settings;

        public List<string> Keys => _settings.AllKeys.ToList();
        /// <summary>
        /// Builds a new dictionary on every read, so editing the result never changes the settings
        /// or the file.
        /// </summary>
        public Dictionary<string,string> AppSettings
        {
            get
            {
                Dictionary<string, string> ret = new Dictionary<string, string>();
                foreach (string key in _settings.AllKeys)
                {
                    ret.Add(key, _settings[key].Value);
                }
                return ret;
            }
        }
        #region PRIVATE
        private TConfigFile()
        {
            _configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            _settings = _configuration.AppSettings.Settings;
        }

        private TConfigFile(string assemblyLocation)
        {
            _configuration = ConfigurationManager.OpenExeConfiguration(assemblyLocation);
            _settings = _configuration.AppSettings.Settings;
        }
        #endregion

        #region PUBLIC
        public static bool IsExeConfigFileExists()
        {
            // The expected path is the entry assembly's full file path plus ".config", so Tool.exe
            // becomes Tool.exe.config.
            if (File.Exists(Assembly.GetEntryAssembly().Location + ".config"))
                return true;
            else
                return false;
        }

        public static bool IsDllConfigFileExists(string assemblyLocation)
        {
            if (File.Exists(assemblyLocation + ".config"))
                return true;
            else
                return false;

        }

        public static TConfigFile LoadExeConfigFile()
        {
            TConfigFile ret = null;
            if (IsExeConfigFileExists())
            {
                ret = new TConfigFile();
            }
            return ret;
        }

        public static TConfigFile LoadDllConfigFile(string assemblyLocation)
        {
            TConfigFile ret = null;
            if (IsDllConfigFileExists(assemblyLocation))
            {
                ret = new TConfigFile(assemblyLocation);
            }
            return ret;
        }

        public static TConfigFile CreateExeConfigFile()
        {
            if (IsExeConfigFileExists())
                return null;

            // The skeleton is saved to disk before the instance is built, so the new object and
            // later Load calls both find the file.
            XDocument document = new XDocument(new XDeclaration("1.0", "utf-8", null));
            document.Add(new XElement("configuration", new XElement("appSettings")));
            document.Save(Assembly.GetEntryAssembly().Location + ".config");

            return new TConfigFile();
        }

        public static TConfigFile CreateDllConfigFile(string assemblyLocation)
        {
            if (IsDllConfigFileExists(assemblyLocation))
                return null;

            XDocument document = new XDocument(new XDeclaration("1.0", "utf-8", null));
            document.Add(new XElement("configuration", new XElement("appSettings")));
            document.Save(assemblyLocation + ".config");

            return new TConfigFile(assemblyLocation);
        }

        public bool KeyExists(string key)
        {
            if (!_settings.AllKeys.Contains(key))
                return false;

            return true;
        }

        /// <summary>
        /// Returns null for an absent key instead of throwing.
        /// </summary>
        public string Get(string key)
        {
            if (!_settings.AllKeys.Contains(key))
                return null;

            return _settings[key].Value;
        }

        public bool Set(string key, string value)
        {
            // An unknown key is refused with false and nothing is written; new keys must go
            // through Add.
            if (!_settings.AllKeys.Contains(key))
                return false;

            _settings[key].Value = value;
            // Saving in Modified mode writes the changed entries, and refreshing the section makes
            // the next ConfigurationManager read return the new value instead of a cached one.
            _configuration.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection(_configuration.AppSettings.SectionInformation.Name);

            return true;
        }

        public bool Add(string key, string value)
        {
            // An existing key is refused with false, so Add never overwrites a value.
            if (_settings.AllKeys.Contains(key))
                return false;

            _settings.Add(key, value);
            _configuration.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection(_configuration.AppSettings.SectionInformation.Name);

            return true;
        }
        #endregion

    }
}
