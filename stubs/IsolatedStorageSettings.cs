// Stand-in for the phone's IsolatedStorageSettings: the application's settings, each value kept as XML
// in .NET's IsolatedStorageFile user store, so that they are still there when the game starts again.
using System.Collections.Generic;
using System.Xml.Serialization;

namespace System.IO.IsolatedStorage
{
    /// <summary>
    /// Values reach the file only when Save is called, unlike the phone class, which also saves
    /// them when the application closes; each value is stored as XML for its runtime type, so
    /// XmlSerializer must be able to handle that type.
    /// </summary>
    public sealed class IsolatedStorageSettings
    {
        private const string FILE_NAME = "ApplicationSettings.xml";

        private static IsolatedStorageSettings _applicationSettings;

        private Dictionary<string, object> _values = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                if (_applicationSettings == null)
                {
                    _applicationSettings = new IsolatedStorageSettings();
                    _applicationSettings.Load();
                }
                return _applicationSettings;
            }
        }

        public object this[string key]
        {
            get { return _values[key]; }
            set { _values[key] = value; }
        }

        public bool Contains(string key)
        {
            return _values.ContainsKey(key);
        }

        public void Save()
        {
            List<Setting> settings = new List<Setting>();
            foreach (KeyValuePair<string, object> pair in _values)
            {
                System.Type type = pair.Value.GetType();
                StringWriter writer = new StringWriter();
                new XmlSerializer(type).Serialize(writer, pair.Value);
                settings.Add(new Setting { Key = pair.Key, Type = type.AssemblyQualifiedName, Xml = writer.ToString() });
            }

            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
            using (Stream stream = store.CreateFile(FILE_NAME))
            {
                new XmlSerializer(typeof(List<Setting>)).Serialize(stream, settings);
            }
        }

        private void Load()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
            {
                if (!store.FileExists(FILE_NAME))
                {
                    return;
                }

                using (Stream stream = store.OpenFile(FILE_NAME, FileMode.Open))
                {
                    foreach (Setting setting in (List<Setting>)new XmlSerializer(typeof(List<Setting>)).Deserialize(stream))
                    {
                        XmlSerializer serializer = new XmlSerializer(System.Type.GetType(setting.Type));
                        _values[setting.Key] = serializer.Deserialize(new StringReader(setting.Xml));
                    }
                }
            }
        }

        public class Setting
        {
            public string Key { get; set; }
            public string Type { get; set; }
            public string Xml { get; set; }
        }
    }
}
