/*
 * A JSON object backed by a dictionary, with a string indexer and a ToString that serializes
 * members recursively through JSONArray and itself. Escape is shared with JSONArray for keys and
 * string values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace CommonLibrary
{
    public class JSONObject
    {
        public object this[string key]
        {
            get
            {
                // A missing key reads as null, exactly like a key stored with a null value.
                if (_dict.ContainsKey(key))
                {
                    return _dict[key];
                }
                return null;
            }
            set
            {
                // Null or empty keys are silently ignored.
                if (!string.IsNullOrEmpty(key))
                {
                    if (_dict.ContainsKey(key))
                    {
                        // Assigning null removes an existing key. A new key, though, is added even
                        // with a null value, which ToString then writes as "".
                        if (value == null)
                        {
                            _dict.Remove(key);
                        }
                        else
                        {
                            _dict[key] = value;
                        }
                    }
                    else
                    {
                        _dict.Add(key, value);
                    }
                }
            }
        }
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            foreach (KeyValuePair<string, object> v in _dict)
            {
                if (v.Value is JSONObject)
                {
                    builder.Append(string.Format("\"{0}\":{1},", Escape(v.Key), ((JSONObject)v.Value).ToString()));
                }
                else if (v.Value is JSONArray)
                {
                    builder.Append(string.Format("\"{0}\":{1},", Escape(v.Key), ((JSONArray)v.Value).ToString()));
                }
                else if (v.Value is string)
                {
                    builder.Append(string.Format("\"{0}\":\"{1}\",", Escape(v.Key), Escape((string)v.Value)));    
                }
                else
                {
                    // Other values are quoted after invariant-culture conversion, so 42 is written
                    // as "42", not as a JSON number.
                    builder.Append(string.Format("\"{0}\":\"{1}\",", Escape(v.Key), Escape(Convert.ToString(v.Value, CultureInfo.InvariantCulture))));  
                }
            }
            // Removes the last member's trailing comma. An empty object stays "{}".
            if (builder.Length > 1)
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        /// <summary>
        /// Escapes a string for the inside of a JSON string literal.
        /// </summary>
        internal static string Escape(string s)
        {
            // A null string throws here. Keys reach this method non-null because the setter
            // rejects null, and values reach it only after the is-string check or
            // Convert.ToString.
            StringBuilder builder = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                if (c == '"' || c == '\\')
                {
                    builder.Append('\\').Append(c);
                }
                else if (c < ' ')
                {
                    builder.Append("\\u").Append(((int)c).ToString("x4"));
                }
                else
                {
                    builder.Append(c);
                }
            }
            return builder.ToString();
        }
        private Dictionary<string, object> _dict = new Dictionary<string, object>();        
    }
}
