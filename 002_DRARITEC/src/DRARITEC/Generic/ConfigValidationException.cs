/*
 * Formats validation messages for a config table and carries them in ConfigValidationException.
 * The exception stores the table, a zero-based data row and column, and a short message. Its full
 * Message is rebuilt through ConfigValidationMessage.Format on each access. That message names the
 * table by its source files, gives the cell in sheet notation such as [5, C] for row 3 and column
 * 2, and adds the cell's current value when the cell is inside the table.
 */
using System;

using DRARITEC.Generic.Monads;
using DRARITEC.Generic.Config;

namespace DRARITEC.Generic
{
    public static class ConfigValidationMessage
    {
        private const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        public static string Format(IConfigTable table, int row = -1, int column = -1, string msg = null)
        {
            var sb = new System.Text.StringBuilder();

            sb.Append("Table ").Colorify(table.ReadableName);

            // With both indexes the cell is named, with only a row the row is named, and with
            // neither only the table is named.
            if (row >= 0 && column >= 0)
            {
                 sb.Append(" cell [").Colorify(Row(row)).Append(", ").Colorify(Column(column)).Append("]");
            }
            else if (row >= 0)
            {
                sb.Append("row ").Colorify(Row(row));
            }

            // The value is read only from a cell inside the table, so -1 indexes skip it.
            if (table.CheckCell(row, column))
            {
                sb.Append(" value '").Colorify(table.GetString(row, column)).Append("'");
            }

            sb.Append(" : ").Append(msg ?? "Validation failed");
            
            return sb.ToString();
        }

        private static System.Text.StringBuilder Colorify(this System.Text.StringBuilder sb, string str)
        {
            return sb.Append(str);
        }

        private static string Column(int column)
        {
            string alpha = string.Empty;
            while (true)
            {
                // Produces bijective base-26 letters: 0 gives A and 25 gives Z. For 27, the first
                // pass gives B and carries 27 / 26 - 1 = 0, and the next pass prepends A, making
                // AB.
                int s = column % Alphabet.Length;
                alpha =  Alphabet[s] + alpha;
                column = column / Alphabet.Length - 1;

                if (column < 0)
                {
                    break;
                }
            }
            return alpha;
        }

        private static string Row(int row)
        {
            // Adds one for 1-based numbering and one for the header row, so data row 0 is sheet
            // row 2.
            return (row + 2).ToString();
        }
    }
}

namespace DRARITEC.Generic.Config
{
    public class ConfigValidationException : Exception
    {
        private readonly IConfigTable _table;
        private readonly string _message;

        private readonly int _row = -1;
        private readonly int _column = -1;

        public ConfigValidationException(IConfigTable table, int row = -1, int column = -1, string message = null)
        {
            _table  = table;
            _row    = row;
            _column = column;
            _message= message;
        }

        public override string Message  { get { return ConfigValidationMessage.Format(_table, _row, _column, _message); } }
        public IConfigTable Table       { get { return _table;                                                                } }
        public int Row                  { get { return _row;                                                                  } }
        public int Column               { get { return _column;                                                               } }
        public string ShortMessage      { get { return _message;                                                              } }
    }
}
