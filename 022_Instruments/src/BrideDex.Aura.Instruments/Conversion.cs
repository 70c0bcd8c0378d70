using System.Collections.Generic;
using System.Collections.Specialized;

namespace BrideDex.Aura.Instruments
{
    public static class Conversion
    {
        /// <summary>
        /// Pairs the arguments (name, value, name, value, ...) into a dictionary.
        /// </summary>
        public static Dictionary<string, object> DictionaryWithObjects(params object[] keysAndValues)
        {
            var dictionary = new Dictionary<string, object>();
            // Reads pairs while both items exist, so an odd trailing key is dropped: ("a", 1, "b")
            // gives { a = 1 }.
            for (var i = 0; i + 1 < keysAndValues.Length; i += 2)
            {
                // Each key must be a string or the cast throws; a repeated key keeps its last
                // value.
                dictionary[(string)keysAndValues[i]] = keysAndValues[i + 1];
            }
            return dictionary;
        }

        /// <summary>
        /// Every line, the last one included, ends with a line break; an empty collection gives an
        /// empty string.
        /// </summary>
        public static string ToString(StringCollection lines)
        {
            var result = new System.Text.StringBuilder();
            foreach (var line in lines)
            {
                result.AppendLine(line);
            }
            return result.ToString();
        }

        /// <summary>The date as yyyy-MM-dd HH:mm:ss; empty for no date.</summary>
        public static string ToDateString(this System.DateTime date) =>
            date == System.DateTime.MinValue ? string.Empty : date.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>S (sim) for true, N (não) for false.</summary>
        public static string ToSN(this bool value) => value ? "S" : "N";

        /// <summary>The secure string's text; the unmanaged copy read for it is zeroed and freed.</summary>
        public static string ToPlainString(this System.Security.SecureString value)
        {
            // Copies the secret into an unmanaged BSTR, so it must be freed on every path.
            var bstr = System.Runtime.InteropServices.Marshal.SecureStringToBSTR(value);
            try
            {
                // The returned managed string cannot be zeroed and stays in memory until
                // collected.
                return System.Runtime.InteropServices.Marshal.PtrToStringUni(bstr);
            }
            finally
            {
                // Zeroes the unmanaged copy before freeing it, even if the read threw.
                System.Runtime.InteropServices.Marshal.ZeroFreeBSTR(bstr);
            }
        }
    }
}
