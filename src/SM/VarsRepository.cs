/*
 * Loads the name=value lines once in the constructor into a dictionary, answers typed reads from
 * memory, and rewrites the whole file from the dictionary on every write.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using SM.Common;

namespace SM
{
    /// <summary>
    /// Keeps the settings as name=value lines in a file of the per-user folder.
    /// </summary>
    public class VarsRepository : IVarsRepository
    {
        private readonly string _path = UserFolder.GetPath("settings.txt");
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public VarsRepository()
        {
            if (!File.Exists(_path))
                return;
            foreach (var line in File.ReadAllLines(_path))
            {
                // Splits at the first '=', so "a=b=c" gives name "a" and value "b=c"; lines with
                // no '=' or a leading '=' are skipped, and a repeated name keeps its last value.
                var i = line.IndexOf('=');
                if (i > 0)
                    _values[line.Substring(0, i)] = line.Substring(i + 1);
            }
        }

        public T GetValue<T>(string name)
        {
            string value;
            // A missing name gives default(T), e.g. false for a bool flag; the invariant culture
            // keeps a value like "1.5" readable under any locale.
            return _values.TryGetValue(name, out value) ? (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture) : default(T);
        }

        public void SetValue<T>(string name, T value)
        {
            _values[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
            File.WriteAllLines(_path, _values.Select(v => v.Key + "=" + v.Value));
        }
    }
}
