/*
 * Path helpers for the files the client reads and writes.
 */
using System.IO;

namespace com.ibm.team.foundation.core.io
{
    public static class ResilientPath
    {
        /// <summary>
        /// The full, normalised form of the path.
        /// </summary>
        public static string GetResilientPath(string path)
        {
            return Path.GetFullPath(path);
        }

        public static string CombineRepositoryPath(string folder, string name)
        {
            return Path.Combine(folder, name);
        }
    }
}
