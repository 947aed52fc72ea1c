using System;
using System.IO;

namespace SM.Common
{
    /// <summary>
    /// The per-user folder under ApplicationData that holds the settings, the tracked tasks and
    /// the trace log.
    /// </summary>
    public static class UserFolder
    {
        public static string GetPath(string fileName)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Custom.AppName);
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, fileName);
        }

        public static string TraceLog
        {
            get { return GetPath("trace.log"); }
        }
    }
}
