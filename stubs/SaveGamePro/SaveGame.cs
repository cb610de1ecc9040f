// Stand-in for BayatGames.SaveGamePro: each value is written as JSON to its own file under Application.persistentDataPath/SaveGame,
// non-public fields and properties with non-public setters included. The settings are kept; nothing is encrypted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace BayatGames.SaveGamePro
{
    public struct SaveGameSettings
    {
        public bool Encrypt { get; set; }
        public string EncryptionPassword { get; set; }
    }

    public static class SaveGame
    {
        public static SaveGameSettings DefaultSettings { get; set; }

        static SaveGame()
        {
            Host.StaticResets += () => DefaultSettings = default(SaveGameSettings);
        }

        static readonly JsonSerializerSettings json = new JsonSerializerSettings
        {
            ContractResolver = new MemberResolver(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Formatting = Formatting.Indented
        };

        public static string Folder { get { return Path.Combine(Application.persistentDataPath, "SaveGame"); } }

        static string FileOf(string identifier) { return Path.Combine(Folder, Uri.EscapeDataString(identifier) + ".json"); }

        public static void Save<T>(string identifier, T value)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FileOf(identifier), JsonConvert.SerializeObject(value, typeof(T), json));
        }

        /// <summary>A missing identifier gives the type's default.</summary>
        public static T Load<T>(string identifier)
        {
            string file = FileOf(identifier);
            return File.Exists(file) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(file), json) : default(T);
        }

        /// <summary>Save with the given settings, which are kept and encrypt nothing here.</summary>
        public static void Save<T>(string identifier, T value, SaveGameSettings settings) { Save(identifier, value); }

        /// <summary>Load with the given settings, which are kept and decrypt nothing here.</summary>
        public static T Load<T>(string identifier, SaveGameSettings settings) { return Load<T>(identifier); }

        public static bool Exists(string identifier) { return File.Exists(FileOf(identifier)); }

        public static void Delete(string identifier) { string file = FileOf(identifier); if (File.Exists(file)) File.Delete(file); }

        /// <summary>Every identifier saved so far.</summary>
        public static string[] GetFiles()
        {
            return Directory.Exists(Folder) ? Directory.GetFiles(Folder, "*.json").Select(f => Uri.UnescapeDataString(Path.GetFileNameWithoutExtension(f))).ToArray() : new string[0];
        }

        /// <summary>Fields of any access, and properties with a setter of any access; compiler backing fields are left to their property.</summary>
        class MemberResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                var names = new HashSet<string>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(flags))
                        if (!f.Name.Contains("<") && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType) && names.Add(f.Name)) members.Add(f);
                    foreach (var p in t.GetProperties(flags))
                        if (p.GetMethod != null && p.SetMethod != null && p.GetIndexParameters().Length == 0 && names.Add(p.Name)) members.Add(p);
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                property.Ignored = false;
                return property;
            }
        }
    }
}

namespace BayatGames.SaveGamePro.Encryption { internal class Namespace { } }
namespace BayatGames.SaveGamePro.Security { internal class Namespace { } }
namespace BayatGames.SaveGamePro.Security.Cryptography { internal class Namespace { } }
namespace BayatGames.SaveGamePro.Serializers { internal class Namespace { } }
namespace BayatGames.SaveGamePro.Utilities { internal class Namespace { } }
namespace BayatGames.SaveGamePro.Utilities.Hashing { internal class Namespace { } }
