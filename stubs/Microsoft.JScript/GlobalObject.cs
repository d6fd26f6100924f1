// Stands in for the .NET Framework's Microsoft.JScript assembly, which Mono lacks:
// only GlobalObject.escape, the one member that telnoDor calls.
using System.Text;

namespace Microsoft.JScript
{
    public class GlobalObject
    {
        /// <summary>
        /// JavaScript's global escape(): A-Z, a-z, 0-9 and @*_+-./ stay; any other UTF-16 code
        /// unit becomes %XX below 256 and %uXXXX above.
        /// </summary>
        public static string escape(string str)
        {
            StringBuilder sb = new StringBuilder(str.Length);
            foreach (char c in str)
            {
                if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || "@*_+-./".IndexOf(c) >= 0)
                {
                    sb.Append(c);
                }
                else if (c < 256)
                {
                    sb.Append("%" + ((int)c).ToString("X2"));
                }
                else
                {
                    sb.Append("%u" + ((int)c).ToString("X4"));
                }
            }
            return sb.ToString();
        }
    }
}
