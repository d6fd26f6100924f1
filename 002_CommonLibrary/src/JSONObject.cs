using System.Collections.Generic;
using System.Text;

namespace CommonLibrary
{
    public class JSONObject
    {
        public object this[string key]
        {
            get
            {
                if (_dict.ContainsKey(key))
                {
                    return _dict[key];
                }
                return null;
            }
            set
            {
                if (!string.IsNullOrEmpty(key))
                {
                    if (_dict.ContainsKey(key))
                    {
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
                    builder.Append(string.Format("\"{0}\":{1},", v.Key, ((JSONObject)v.Value).ToString()));
                }
                else if (v.Value is JSONArray)
                {
                    builder.Append(string.Format("\"{0}\":{1},", v.Key, ((JSONArray)v.Value).ToString()));
                }
                else if (v.Value is string)
                {
                    builder.Append(string.Format("\"{0}\":\"{1}\",", v.Key, v.Value));    
                }
                else
                {
                    builder.Append(string.Format("\"{0}\":\"{1}\",", v.Key,""));  
                }
            }
            if (builder.Length > 1)
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        private Dictionary<string, object> _dict = new Dictionary<string, object>();        
    }
}
