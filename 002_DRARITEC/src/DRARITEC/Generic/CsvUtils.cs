/*
 * Reads text line by line into a matrix of cells split on ';', the shape ConfigTable.LoadData
 * takes. Quoting is not handled, so a ';' inside a value splits it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DRARITEC.Generic 
{
    public class CsvUtils
    {
        public const char CsvSeparator = ';';

        // Loads data from TextReader and create string matrix
        public static string[][] LoadTable(TextReader reader)
        {
            List<string[]> stringTable = new List<string[]>();

            // Disposes the caller's reader, so the reader can't be used after this call.
            using (reader)
            {
                string line = null;
                while ((line = reader.ReadLine()) != null)
                {
                    // An empty line becomes a row holding one empty cell.
                    stringTable.Add(line.Split(CsvSeparator));
                }
            }

            return stringTable.ToArray();
        }
    }
}
