/*
 * Keeps the program's settings in one XML file in the application folder. A static initializer
 * loads the file once into _data, and the properties read from that copy. Every change is written
 * back by Save, which replaces the whole file. DBList hands out the live list, so a caller that
 * adds to it must call Save itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace JALVINO.KZ.Middleware
{
    /// <summary>
    /// Settings shared by the tool and the service it installs: one XML file in the application
    /// folder, read at first use and written whole on every save.
    /// </summary>
    public static class Config
    {
        public const string WinServiceName = "JALVINO.KZ.Host";

        private static readonly string _path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JALVINO.KZ.config");

        /// <summary>
        /// Runs after _path, since static initializers run in textual order and Load needs the
        /// path. If the file fails to deserialize, Config's properties and methods throw
        /// TypeInitializationException.
        /// </summary>
        private static readonly ConfigData _data = Load();

        public static string ServerAddress { get { return _data.ServerAddress; } }

        public static string ServerPort { get { return _data.ServerPort; } }

        public static List<DBSetting> DBList { get { return _data.DBList; } }

        public static void SaveConfig(string address, string port)
        {
            _data.ServerAddress = address;
            _data.ServerPort = port;
            Save();
        }

        public static void DeleteSetting(DBSetting setting)
        {
            // Remove matches by reference, because DBSetting does not override Equals, so only
            // that same object goes. The file is rewritten even when nothing was removed.
            _data.DBList.Remove(setting);
            Save();
        }

        public static void Save()
        {
            using (FileStream stream = File.Create(_path))
            {
                new XmlSerializer(typeof(ConfigData)).Serialize(stream, _data);
            }
        }

        private static ConfigData Load()
        {
            if (!File.Exists(_path))
            {
                return new ConfigData();
            }
            using (FileStream stream = File.OpenRead(_path))
            {
                return (ConfigData)new XmlSerializer(typeof(ConfigData)).Deserialize(stream);
            }
        }

        /// <summary>
        /// The file's content.
        /// </summary>
        public class ConfigData
        {
            public string ServerAddress { get; set; }
            public string ServerPort { get; set; }
            public List<DBSetting> DBList { get; set; } = new List<DBSetting>();
        }
    }
}
