/*
 * A JSON array backed by a list. ToString writes nested JSONObject and JSONArray values as raw
 * JSON, and every other element, numbers and booleans included, as an escaped JSON string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace CommonLibrary
{
    public class JSONArray
    {
        public object this[int index]
        {
            get
            {
                // Reading past the end gives null, but a negative index throws
                // ArgumentOutOfRangeException from the list.
                if (index < _list.Count)
                {
                    return _list[index];
                }
                return null;
            }
            set
            {
                // An index at or past Count appends instead of placing the value. For example,
                // setting [5] on an empty array stores the value at index 0.
                if (index < _list.Count)
                {
                    _list[index] = value;
                }
                else
                {
                    _list.Add(value);
                }
            }
        }
        public int Count { get { return _list.Count; } }
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("[");
            for (int i = 0; i < _list.Count; i++)
            {
                if (_list[i] is JSONObject)
                {
                    builder.Append(string.Format("{0},", ((JSONObject)_list[i]).ToString()));
                }
                else if (_list[i] is JSONArray)
                {
                    builder.Append(string.Format("{0},", ((JSONArray)_list[i]).ToString()));
                }
                else if (_list[i] is string)
                {
                    builder.Append(string.Format("\"{0}\",", JSONObject.Escape((string)_list[i])));
                }
                else
                {
                    // These values are converted with the invariant culture and then quoted: 1.5
                    // becomes "1.5", true becomes "True" and null becomes "".
                    builder.Append(string.Format("\"{0}\",", JSONObject.Escape(Convert.ToString(_list[i], CultureInfo.InvariantCulture))));
                }
            }
            // Each element adds a trailing comma, and the last one is removed here. An empty array
            // holds only "[", so it stays "[]".
            if (builder.Length > 1)
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("]");
            return builder.ToString();
        }
        private List<object> _list = new List<object>();
    }
}
