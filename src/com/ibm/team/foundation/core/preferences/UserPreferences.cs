/*
 * A preferences file held in memory as a list of entries, in file order. The file is plain XML:
 * a preference element per entry, with its group and id, holding a property element per key and
 * value. A key whose value is null is not written, so it reads back as absent. Nothing reaches
 * the disk until Save, except DeletePreferences, which deletes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using com.ibm.team.foundation.core.client;

namespace com.ibm.team.foundation.core.preferences
{
    public class UserPreferences
    {
        private const string ROOT = "preferences";
        private const string PREFERENCE = "preference";
        private const string PROPERTY = "property";
        private const string GROUP = "group";
        private const string ID = "id";
        private const string KEY = "key";
        private const string VALUE = "value";

        private readonly string filePath;

        private readonly List<UserPreference> preferences = new List<UserPreference>();

        /// <summary>
        /// The store of the file of that name in the preferences folder, every group included.
        /// </summary>
        public static UserPreferences GetCurrentPreferences(string fileName)
        {
            return new UserPreferences(fileName, null, false);
        }

        /// <summary>
        /// Reads the file when it exists, keeping only the entries of group, or all of them when
        /// group is null. With fullPath, fileName is the file's path; otherwise it is a name in
        /// the preferences folder.
        /// </summary>
        public UserPreferences(string fileName, string group, bool fullPath)
        {
            filePath = fullPath ? fileName : Path.Combine(GetPreferencesFolder(), fileName);
            if (!File.Exists(filePath))
            {
                return;
            }

            foreach (XElement element in XDocument.Parse(File.ReadAllText(filePath)).Root.Elements(PREFERENCE))
            {
                UserPreference up = new UserPreference((string)element.Attribute(GROUP), (string)element.Attribute(ID));
                if (group == null || group == up.Group)
                {
                    foreach (XElement property in element.Elements(PROPERTY))
                    {
                        up.Put((string)property.Attribute(KEY), (string)property.Attribute(VALUE));
                    }
                    preferences.Add(up);
                }
            }
        }

        /// <summary>
        /// The user's local application data folder joined with the folder that the client
        /// environment's preferences store names; created when missing.
        /// </summary>
        public string GetPreferencesFolder()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                ClientEnvironment.CurrentApplicationPreferencesStore.ApplicationDataFolder);
            return Directory.CreateDirectory(folder).FullName;
        }

        public UserPreference[] GetPreferences(string group)
        {
            return preferences.FindAll(p => p.Group == group).ToArray();
        }

        /// <summary>
        /// Replaces the entry with the same group and id, or adds the entry when there is none.
        /// </summary>
        public void UpdatePreference(UserPreference preference)
        {
            int index = preferences.FindIndex(p => p.Group == preference.Group && p.Id == preference.Id);
            if (index < 0)
            {
                preferences.Add(preference);
            }
            else
            {
                preferences[index] = preference;
            }
        }

        public void RemovePreference(UserPreference preference)
        {
            preferences.RemoveAll(p => p.Group == preference.Group && p.Id == preference.Id);
        }

        public void AddPreference(UserPreference preference)
        {
            preferences.Add(preference);
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            XElement root = new XElement(ROOT, preferences.Select(p =>
                new XElement(PREFERENCE, new XAttribute(GROUP, p.Group), new XAttribute(ID, p.Id),
                    p.Values.Where(v => v.Value != null).Select(v =>
                        new XElement(PROPERTY, new XAttribute(KEY, v.Key), new XAttribute(VALUE, v.Value))))));
            new XDocument(root).Save(filePath);
        }

        public void ClearPreferences()
        {
            preferences.Clear();
        }

        public void DeletePreferences()
        {
            File.Delete(filePath);
            preferences.Clear();
        }
    }
}
