// Replacement for the phone's IsolatedStorageSettings: the settings live in one file in the
// user's isolated store, read at first use and written by Save(), one "key, type, value" line
// each, so a saved int comes back as an int.
using System.Collections.Generic;
using System.Globalization;

namespace System.IO.IsolatedStorage
{
    public class IsolatedStorageSettings
    {
        const string fileName = "settings.txt";
        static IsolatedStorageSettings applicationSettings;
        Dictionary<string, object> values = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                if (applicationSettings == null)
                {
                    applicationSettings = new IsolatedStorageSettings();
                    applicationSettings.Load();
                }
                return applicationSettings;
            }
        }

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        public void Add(string key, object value)
        {
            values.Add(key, value);
        }

        public void Save()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (StreamWriter writer = new StreamWriter(store.CreateFile(fileName)))
            {
                foreach (KeyValuePair<string, object> pair in values)
                {
                    // Each value is stored as invariant-culture text and read back with
                    // Convert.ChangeType, so only types that Convert can rebuild from text survive
                    // a reload; the phone's class serializes the whole dictionary instead.
                    writer.WriteLine(pair.Key + "\t" + pair.Value.GetType().FullName + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
                }
            }
        }

        void Load()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(fileName))
                    return;
                using (StreamReader reader = new StreamReader(store.OpenFile(fileName, FileMode.Open)))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string[] parts = line.Split('\t');
                        values[parts[0]] = Convert.ChangeType(parts[2], Type.GetType(parts[1]), CultureInfo.InvariantCulture);
                    }
                }
            }
        }
    }
}
