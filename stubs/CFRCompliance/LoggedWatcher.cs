// Stand-in for the maker's compliance library (not available): the licence settings store the
// parts call. The settings are kept in a file of the user's application data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace CFRCompliance
{
    public class LoggedWatcher
    {
        public static LoggedWatcher Instance { get; } = new LoggedWatcher();

        private string fichier => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CFRCompliance", "licence_settings.xml");

        /// <summary>The saved licence settings; empty when none are saved.</summary>
        public Dictionary<string, string> GetLicenceSettings()
        {
            if (!File.Exists(fichier))
                return new Dictionary<string, string>();
            return XElement.Load(fichier).Elements("setting").ToDictionary(e => (string)e.Attribute("key"), e => (string)e.Attribute("value"));
        }

        public void SetLicenceSettings(Dictionary<string, string> settings)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(fichier));
            new XElement("settings", settings.Select(s => new XElement("setting", new XAttribute("key", s.Key), new XAttribute("value", s.Value)))).Save(fichier);
        }

        /// <summary>No user server is managed by this stand-in.</summary>
        public bool IsUserServer()
        {
            return false;
        }
    }
}
