// Stand-in for the maker's library (Dorbevel): the program's settings.
//
// Settings files:
// - The shipped defaults are the program's own config file (AppDomain.CurrentDomain.SetupInformation.ConfigurationFile,
//   i.e. eTuber.exe.config made from src/App.config); it declares every section in <configSections>.
// - The user's settings live in <SettingsDirectory>/<version>/user.config; SettingsDirectory defaults to
//   <LocalApplicationData>/<config file name without ".config" and ".exe"/".dll"> and may be set (tests point it at a
//   temp folder; setting it drops the opened configuration). <version> is the entry assembly's version ("0.0.0.0" without one).
// - On first use, when the current version's user.config is missing, it is made from the shipped file. If a user.config of
//   an earlier version exists (the newest lower version), UpgradePrevious(ref previous) and then
//   UpdatePrevious(ref new, ref previous) are raised first, so the program's handlers can merge the earlier settings into
//   the new document; the resulting document is written as the current user.config.
// - GetSection/Save work on that file (opened as an exe configuration); Save writes every section read.
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Dorbevel.Logger.Objects
{
    /// <summary>
    /// Reads and writes the configuration sections of the per-user settings file.
    /// </summary>
    public static class ConfigManager
    {
        /// <summary>
        /// Lets a handler merge the previous settings (sourceXml) into the new ones (newXml).
        /// </summary>
        public delegate void UpdatePreviousDelegate(ref XmlDocument newXml, ref XmlDocument sourceXml);

        /// <summary>
        /// Lets a handler upgrade the previous settings before they are merged.
        /// </summary>
        public delegate void UpgradePreviousDelegate(ref XmlDocument previousXml);

        public static event UpgradePreviousDelegate UpgradePrevious;

        public static event UpdatePreviousDelegate UpdatePrevious;

        private static readonly object _lock = new object();
        private static string _settingsDirectory;
        private static System.Configuration.Configuration _config;

        /// <summary>
        /// The folder that holds one sub folder per program version with its user.config.
        /// </summary>
        public static string SettingsDirectory
        {
            get
            {
                lock (_lock)
                {
                    if (_settingsDirectory == null)
                    {
                        string name = Path.GetFileName(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
                        foreach (string extension in new string[] { ".config", ".exe", ".dll" })
                        {
                            if (name.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
                            {
                                name = name.Substring(0, name.Length - extension.Length);
                            }
                        }
                        _settingsDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), name);
                    }
                    return _settingsDirectory;
                }
            }
            set
            {
                lock (_lock)
                {
                    _settingsDirectory = value;
                    _config = null;
                }
            }
        }

        /// <summary>
        /// The named section; created with its defaults (and added to the settings) when the file lacks it.
        /// </summary>
        public static T GetSection<T>(string sectionName) where T : ConfigurationSection, new()
        {
            lock (_lock)
            {
                System.Configuration.Configuration config = Open();
                T section = config.GetSection(sectionName) as T;
                if (section == null)
                {
                    if (config.Sections[sectionName] != null)
                    {
                        config.Sections.Remove(sectionName);
                    }
                    section = new T();
                    config.Sections.Add(sectionName, section);
                }
                return section;
            }
        }

        /// <summary>
        /// Drops the changes not saved yet: the next GetSection reads the settings file again.
        /// </summary>
        internal static void Discard()
        {
            lock (_lock)
            {
                _config = null;
            }
        }

        /// <summary>
        /// Writes every section read so far, with all its values, to the user's settings file (Mono's
        /// "Modified" mode drops a read but unchanged section that only holds a collection).
        /// </summary>
        public static void Save()
        {
            lock (_lock)
            {
                Open().Save(ConfigurationSaveMode.Full);
            }
        }

        private static System.Configuration.Configuration Open()
        {
            if (_config == null)
            {
                Assembly entry = Assembly.GetEntryAssembly();
                Version version = entry == null ? new Version(0, 0, 0, 0) : entry.GetName().Version;
                string directory = SettingsDirectory;
                string userFile = Path.Combine(Path.Combine(directory, version.ToString()), "user.config");
                if (!File.Exists(userFile))
                {
                    CreateUserFile(directory, version, userFile);
                }
                ExeConfigurationFileMap map = new ExeConfigurationFileMap();
                map.ExeConfigFilename = userFile;
                _config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            }
            return _config;
        }

        private static void CreateUserFile(string directory, Version version, string userFile)
        {
            XmlDocument newXml = new XmlDocument();
            string shipped = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            if (File.Exists(shipped))
            {
                newXml.Load(shipped);
            }
            else
            {
                newXml.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration />");
            }

            // the newest user.config of an earlier version
            string previousFile = null;
            Version previousVersion = null;
            if (Directory.Exists(directory))
            {
                foreach (string folder in Directory.GetDirectories(directory))
                {
                    Version folderVersion;
                    if (Version.TryParse(Path.GetFileName(folder), out folderVersion) && (folderVersion < version)
                        && ((previousVersion == null) || (folderVersion > previousVersion)) && File.Exists(Path.Combine(folder, "user.config")))
                    {
                        previousVersion = folderVersion;
                        previousFile = Path.Combine(folder, "user.config");
                    }
                }
            }
            if (previousFile != null)
            {
                XmlDocument previousXml = new XmlDocument();
                previousXml.Load(previousFile);
                if (UpgradePrevious != null)
                {
                    UpgradePrevious(ref previousXml);
                }
                if (UpdatePrevious != null)
                {
                    UpdatePrevious(ref newXml, ref previousXml);
                }
            }

            Directory.CreateDirectory(Path.GetDirectoryName(userFile));
            newXml.Save(userFile);
        }
    }
}
