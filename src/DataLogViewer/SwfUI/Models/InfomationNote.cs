/*
 * Holds a note's text, time and length, and converts them to and from a ProjectSettingsObject
 * named "Note" for storage in project settings.
 */
using System.Globalization;
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.Core.ProjectSettings;

namespace com.Lorvabex.DataLogViewer.SwfUI.Models
{
    public class InfomationNote
    {
        public string Note = string.Empty;
        /// <summary>
        /// -1 marks time and length as not set; the Settings setter replaces them only when NotePos
        /// holds exactly two numbers.
        /// </summary>
        public double Time = -1;
        public double Length = -1;

        public ProjectSettingsObject Settings
        {
            get 
            {
                ProjectSettingsObject ret = new ProjectSettingsObject("Note");
                ret.Settings.Add(new ProjectSetting("Text", new string[] { Note }));
                // Written as "time,length" with invariant culture so a decimal comma cannot clash
                // with the separator; time 12.5 and length 3 give "12.5,3".
                ret.Settings.Add(new ProjectSetting("NotePos", new string[] { Time.ToString(CultureInfo.InvariantCulture) + "," + Length.ToString(CultureInfo.InvariantCulture) }));
                return ret;
            }
            set 
            {
                // A null entry leaves the matching fields at their current values.
                ProjectSetting poss = value.Settings["NotePos"];
                ProjectSetting text = value.Settings["Text"];

                if (text != null) { Note = text.Value; }

                if (poss != null)
                {
                    double[] pos = poss.GetDoubles();
                    if (pos != null && pos.Length == 2)
                    {
                        Time = pos[0];
                        Length = pos[1];
                    }
                }
            }
        }
    }
}
