// Stand-in for the Save Game Free asset, which no package registry serves: the three calls the
// scripts make. Each value is kept as XML in its own file, named after its identifier, in
// Application.persistentDataPath.
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace BayatGames.SaveGameFree
{
    public static class SaveGame
    {
        public static void Save<T>(string identifier, T obj)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            using (Stream stream = File.Create(PathOf(identifier)))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, obj);
            }
        }

        public static T Load<T>(string identifier)
        {
            return Load<T>(identifier, default(T));
        }

        // A missing identifier gives defaultValue.
        public static T Load<T>(string identifier, T defaultValue)
        {
            if (!File.Exists(PathOf(identifier))) return defaultValue;
            using (Stream stream = File.OpenRead(PathOf(identifier)))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        static string PathOf(string identifier)
        {
            return Path.Combine(Application.persistentDataPath, identifier + ".xml");
        }
    }
}
