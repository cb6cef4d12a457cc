using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;

namespace Quarovan.Geotechnics.IO.Importers
{
    /// <summary>
    /// The base of the importers of ';' separated files with a header line.
    /// </summary>
    public abstract class CsvImporter
    {
        public List<LogMessage> ErrorMessages { get; } = new List<LogMessage>();

        /// <summary>
        /// The fields of the rows after the header; a file without rows gives the warning of emptyWarningKey.
        /// </summary>
        protected List<string[]> ReadRows(string file, string emptyWarningKey, out string[] header)
        {
            // Blank and whitespace-only lines are dropped first, so a leading blank line never
            // becomes the header; fields are split on ';' only.
            var rows = File.ReadAllLines(file).Where(l => l.Trim().Length > 0).Select(l => l.Split(';')).ToList();
            // An all-blank file gives an empty header, not null.
            header = rows.FirstOrDefault() ?? new string[0];
            // No lines at all and a header alone both give the warning; the returned list is then
            // empty.
            if (rows.Count <= 1)
            {
                // The file name fills {0} of the warning text.
                AddMessage(LogMessageType.Warning, file, emptyWarningKey, file);
            }
            return rows.Skip(1).ToList();
        }

        protected static int Column(string[] header, string name)
        {
            // The match ignores case; when no column matches, the result is -1.
            return Array.FindIndex(header, h => h.EqualsIgnoreCase(name));
        }

        protected void AddMessage(LogMessageType type, object subject, string key, params object[] values)
        {
            var text = LocalizationManager.GetTranslatedText(typeof(CsvImporter), key);
            ErrorMessages.Add(new LogMessage(type, subject, string.Format(text, values)));
        }
    }
}
