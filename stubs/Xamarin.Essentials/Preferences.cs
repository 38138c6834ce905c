// Stand-in for Xamarin.Essentials: preferences, kept in a file in the local application data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Unlike Xamarin.Essentials, which uses the platform's preference store, values live as
    /// strings in one JSON file that is reread on each Get and rewritten on each Set.
    /// </summary>
    public static class Preferences
    {
        public static bool Get(string key, bool defaultValue) => bool.TryParse(Read(key), out var value) ? value : defaultValue;

        public static int Get(string key, int defaultValue) => int.TryParse(Read(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        public static string Get(string key, string defaultValue) => Read(key) ?? defaultValue;

        public static void Set(string key, bool value) => Write(key, value.ToString());

        public static void Set(string key, int value) => Write(key, value.ToString(CultureInfo.InvariantCulture));

        public static void Set(string key, string value) => Write(key, value);

        private static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "preferences.json");

        private static Dictionary<string, string> Load()
        {
            var path = FilePath;
            return File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
        }

        private static string Read(string key) => Load().TryGetValue(key, out var value) ? value : null;

        private static void Write(string key, string value)
        {
            var values = Load();
            values[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }
}
