// Stand-in for Xamarin.Essentials Preferences: app settings, kept in memory for the life of the process.
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool ContainsKey(string key) => values.ContainsKey(key);

        public static void Remove(string key) => values.Remove(key);

        public static void Clear() => values.Clear();

        /// <summary>
        /// Only string and bool overloads exist here; Essentials also has int, long, double, float
        /// and DateTime ones.
        /// </summary>
        public static string Get(string key, string defaultValue) => Get<string>(key, defaultValue);

        public static bool Get(string key, bool defaultValue) => Get<bool>(key, defaultValue);

        public static void Set(string key, string value) => values[key] = value;

        public static void Set(string key, bool value) => values[key] = value;

        static T Get<T>(string key, T defaultValue)
        {
            return values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
        }
    }
}
