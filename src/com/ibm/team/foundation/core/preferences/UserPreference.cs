/*
 * One entry of a preferences file: its group, its id, and the keys and values put on it.
 */
using System.Collections.Generic;

namespace com.ibm.team.foundation.core.preferences
{
    public class UserPreference
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public UserPreference(string group, string id)
        {
            Group = group;
            Id = id;
        }

        internal string Group { get; private set; }

        public string Id { get; private set; }

        internal IDictionary<string, string> Values
        {
            get { return values; }
        }

        public void Put(string key, string value)
        {
            values[key] = value;
        }

        /// <summary>
        /// Null when the key is absent.
        /// </summary>
        public string Get(string key)
        {
            string value;
            values.TryGetValue(key, out value);
            return value;
        }
    }
}
