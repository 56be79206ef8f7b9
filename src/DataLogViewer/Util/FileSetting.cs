/*
 * Reads and writes a line-based settings text in which each property is a line "Name : value",
 * optionally indented with tabs. The getters split a line at the first " : " and parse
 * comma-separated lists. GetNextLine and GetNextProperty walk a TextReader, skipping blank lines,
 * to reach the next property line.
 */
using System;
using System.IO;

namespace com.Lorvabex.DataLogViewer.Util
{
    static class FileSetting
    {
        /// <summary>
        /// Returns null for a null line or one without the separator; "Gain : 1.5" gives "Gain".
        /// </summary>
        public static string GetPropertyName(string line)
        {
            if (line == null) return null;
            int position = line.IndexOf(" : ");

            if (position == -1) return null;

            return line.Substring(0, position);
        }

        /// <summary>
        /// Only a null line returns null. A line without the separator yields an empty string, so
        /// the list readers below return an array rather than null.
        /// </summary>
        public static string GetString(string line)
        {
            if (line == null) return null;
            int position = line.IndexOf(" : ");
            if (position >= 0)
            {
                return line.Substring(position + 3).Trim();
            }
            return string.Empty;
        }

        /// <summary>
        /// Parts that fail to parse become 0, because TryParse sets its output to zero on failure:
        /// "Offsets : 1, x, 3" gives {1, 0, 3}, and an empty value gives a single 0.
        /// </summary>
        public static double[] GetDoubles(string line)
        {
            string linepart = GetString(line);
            if (linepart != null)
            {
                string[] parts = linepart.Split(",".ToCharArray());

                double[] values = new double[parts.Length];
                for (int i = 0; i < parts.Length; i++)
                {
                    double value = 0;
                    double.TryParse(parts[i].Trim(), out value);
                    values[i] = value;
                }
                return values;
            }
            return null;
        }

        /// <summary>
        /// Same splitting and zero-on-failure rule as GetDoubles, for float values.
        /// </summary>
        public static float[] GetFloats(string line)
        {
            string linepart = GetString(line);
            if (linepart != null)
            {
                string[] parts = linepart.Split(",".ToCharArray());

                float[] values = new float[parts.Length];
                for (int i = 0; i < parts.Length; i++)
                {
                    float value = 0;
                    float.TryParse(parts[i].Trim(), out value);
                    values[i] = value;
                }
                return values;
            }
            return null;
        }

        /// <summary>
        /// Same splitting and zero-on-failure rule as GetDoubles, for int values.
        /// </summary>
        public static int[] GetInts(string line)
        {
            string linepart = GetString(line);
            if (linepart != null)
            {
                string[] parts = linepart.Split(",".ToCharArray());

                int[] values = new int[parts.Length];
                for(int i = 0; i < parts.Length; i++)
                {
                    int value = 0;
                    int.TryParse(parts[i].Trim(), out value);
                    values[i] = value;
                }
                return values;
            }
            return null;
        }

        /// <summary>
        /// Reads trimmed, non-blank lines until one contains the separator and returns it, or
        /// returns null at the end of the stream; the break inside the loop is what ends it.
        /// </summary>
        public static string GetNextProperty(TextReader reader)
        {
            string line = string.Empty;
            while (line != null || !line.Contains(" : "))
            {
                line = GetNextLine(reader);
                if(line == null || line.Contains(" : "))
                    break;
            }
            return line;
        }

        /// <summary>
        /// Whitespace-only lines are skipped, and the line returned is trimmed, so indented
        /// properties read the same as unindented ones.
        /// </summary>
        public static string GetNextLine(TextReader reader)
        {
            string line = reader.ReadLine();

            while (line != null && line.Trim() == string.Empty)
            {
                line = reader.ReadLine();
            }
            if (line != null)
            {
                line = line.Trim();

                return line;
            }
            return null;
        }

        public static void WriteProperty(StreamWriter sw, string propertyName, string value)
        {
            WriteProperty(sw, propertyName, value, 0);
        }
        /// <summary>
        /// Writes the given number of tabs and then "Name : value", so WriteProperty(sw, "Gain",
        /// "1.5", 2) writes "\t\tGain : 1.5". The format places the name second, and a null writer
        /// writes nothing.
        /// </summary>
        public static void WriteProperty(StreamWriter sw, string propertyName, string value, int tabs)
        {
            if (sw != null)
            {
                string tabstring = string.Empty;
                for (int i = 0; i < tabs; i++)
                {
                    tabstring += "\t";
                }
                sw.WriteLine(string.Format(tabstring + "{1} : {0}", value, propertyName));
            }
        }
    }
}
