/*
 * Base class for a configuration table held as a matrix of strings, where the first row is a
 * header and the remaining rows are data. A subclass loads the matrix with LoadData, after which
 * Validate checks that the lowercased header contains every name in HeaderToValidate. Overrides of
 * Validate check cells through the Validation overloads, which raise ValidationFailed and return
 * false instead of throwing. Process is the hook where a subclass builds its own data, and
 * DropData releases the matrix afterwards. The typed getters index data rows from zero, skipping
 * the header, and turn parse and index errors into ConfigValidationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DRARITEC.Generic;
using DRARITEC.Generic.Extensions;
using DRARITEC.Generic.Monads;
using UnityEngine;
using StringExtensions = DRARITEC.Generic.Extensions.StringExtensions;

namespace DRARITEC.Generic.Config
{
    public abstract class ConfigTable: IConfigTable
    {
        /// <summary>
        /// Holds the data rows only, without the header. It is null before LoadData and after
        /// DropData, and its rows may differ in length.
        /// </summary>
        protected string[][]    _table   = null;
        protected string[]      _header  = null;
        protected string[]      _sourceFiles = new string[0];

        public event Action<IConfigTable, int, int, string> ValidationFailed;
        
        protected ConfigTable() {}

        /// <summary>
        /// Entries are compared with the lowercased header by exact match, so they must be
        /// lowercase; a null value skips the header check.
        /// </summary>
        protected virtual string[] HeaderToValidate { get; set; }

        public int RowsCount    { get; protected set; }
        public int ColumnsCount { get; protected set; }

        public string Type          { get { return this.GetType().ToString(); } }
        public string ReadableName  { get { return string.Join(", ", SourceFiles.ToArray()); } }

        /// <summary>
        /// Each access copies the row references into a new list, but the row arrays themselves
        /// stay shared with the table.
        /// </summary>
        public System.Collections.Generic.IEnumerable<string[]> Rows        { get { return _table.ToList(); } }
        public string[] Header                                              { get { return _header; } }
        public System.Collections.Generic.IEnumerable<string> SourceFiles   { get { return _sourceFiles; } }

        /// <summary>
        /// Row 0 of stringTable becomes the header and the rest become data rows, so data row 0 is
        /// the second line of the source. An empty matrix gives an empty header and no rows.
        /// </summary>
        public virtual void LoadData(string[][] stringTable, IEnumerable<string> sourceFiles)
        {
            // Load header if it exists and skip it if we successfully loaded it.
            _header     = stringTable.Length > 0 ? stringTable[0] : new string[0];

            // Skip header if  we successfuly loaded it.
            _table      = stringTable.Length > 1 ? stringTable.Skip(1).ToArray() : new string[0][];

            _sourceFiles = sourceFiles == null ? new string[0] : sourceFiles.ToArray();

            RowsCount   = _table.Length;
            // Only the header and the first data row are measured: a 3-cell header with a 5-cell
            // first row gives 5, however long later rows are.
            ColumnsCount= RowsCount > 0 ? Mathf.Max(_header.Length, _table[0].Length) : _header.Length;
        }

        public virtual void LoadData(string[][] stringTable)
        {
            LoadData(stringTable, null);
        }

        /// <summary>
        /// A missing header name throws ConfigValidationException instead of raising
        /// ValidationFailed. Apart from that, the base version returns true without looking at any
        /// cell.
        /// </summary>
        public virtual bool Validate()
        {
            ValidateHeader();
            return true;
        }

        public virtual void Process()
        {
        }

        /// <summary>
        /// Разрывает связи с данными. Применять, если данные больше не нужны
        /// </summary>
        public void DropData()
        {
            // After this call the cell getters, Rows, CheckCell and ToString can no longer be
            // used. RowsCount, ColumnsCount and the source file names remain.
            _table = null;
            _header = null;
        }

        public bool CheckCell(int row, int column)
        {
            // Each row is checked against its own length, so ragged rows are handled. Negative
            // indexes, such as the -1 used for whole-table messages, return false.
            return row >= 0 && row < _table.Length && column >= 0 && column < _table[row].Length;
        }

        public bool CellIsEmpty(int row, int column)
        {
            // A cell outside the table counts as empty.
            return CheckCell(row, column) ? _table[row][column].IsBlank() : true;
        }

        public int GetInt(int row, int column)
        {
            try
            {
                // A bad index surfaces as IndexOutOfRangeException from the array access and is
                // rethrown with the cell's position.
                return int.Parse(_table[row][column]);
            }
            catch (System.FormatException fe)
            {
                throw new ConfigValidationException(this, row, column, "Can't parse as Integer : " + fe.Message);
            }
            catch (System.IndexOutOfRangeException)
            {
                throw new ConfigValidationException(this, row, column, "Out of table range");
            }
        }

        public float GetFloat(int row, int column)
        {
            try
            {
                return Parse.ToFloat(_table[row][column]);
            }
            catch (System.FormatException fe)
            {
                throw new ConfigValidationException(this, row, column, "Can't parse as Float : " + fe.Message);
            }
            catch (System.IndexOutOfRangeException)
            {
                throw new ConfigValidationException(this, row, column, "Out of table range");
            }
        }

        public string GetString(int row, int column)
        {
            try
            {
                return _table[row][column];
            }
            catch (System.IndexOutOfRangeException)
            {
                throw new ConfigValidationException(this, row, column, "Out of table range");
            }
        }

        public StringID GetID(int row, int column)
        {
            try
            {
                return new StringID(_table[row][column]);
            }
            catch (System.IndexOutOfRangeException)
            {
                throw new ConfigValidationException(this, row, column, "Out of table range");
            }
        }

        public System.DateTime GetDate(int row, int column)
        {
            try
            {
                // The cell holds a day number counted from the 1900 base. A value n gives the base
                // day plus n - 2 days in UTC, so 2 is the base day itself and 3 is the day after.
                // Errors other than indexing, such as overflow or non-numeric text, get the date
                // message.
                var epoch = int.Parse(_table[row][column]);
                var date = new System.DateTime(1900, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

                return date.AddDays(epoch - 2);
            }
            catch (IndexOutOfRangeException)
            {
                throw new ConfigValidationException(this, row, column, "Out of table range");
            }
            catch (Exception e)
            {
                throw new ConfigValidationException(this, row, column, "Can't parse as Date : " + e.Message);
            }
        }

        public System.TimeSpan GetTimeSpan(int row, int column) {
            try {
                try {
                    // The truncated number becomes the days argument of TimeSpan, and the scaled
                    // Fpart results fill hours, minutes and seconds. Only a FormatException from
                    // the float parse falls through to TimeSpan.Parse, which takes text such as
                    // "02:30:00".
                    float fractionalHours = Parse.ToFloat(_table[row][column]);

                    var hours = 24f * MathUtils.Fpart(fractionalHours);
                    var minutes = 60f * MathUtils.Fpart(hours);
                    var seconds = 60f * MathUtils.Fpart(minutes);
                    
                    return new System.TimeSpan((int)fractionalHours, (int)hours, (int)minutes, (int)seconds);
                } catch (FormatException) {}

                return System.TimeSpan.Parse(_table[row][column]);
            } catch (IndexOutOfRangeException)  {
                throw new ConfigValidationException(this, row, column, "Out of table range");
            } catch (Exception e) {
                throw new ConfigValidationException(this, row, column, "Can't parse as TimeSpan : " + e.Message);
            }
        }

        // Parse single value or OR-combination of enum values from cell[row, column]
        public T GetEnum<T>(int row, int column)
        {
            try
            {
                Type enumType = typeof(T);

                // Each name's int value is OR-ed in, so "A | B" on a Flags enum with A = 1 and B =
                // 4 gives 5. The boxed int is then unboxed to T, so T must be an enum backed by
                // int, and names are matched case-sensitively.
                int convertedEnum = 0;
                foreach (var s in EnumStrings<T>(_table[row][column]))
                {
                    convertedEnum |= (int) Enum.Parse(enumType, s);
                }

                return (T) (object) convertedEnum;
            }
            catch (ArgumentException)
            {
                throw new ConfigValidationException(this, row, column, "Can't parse as enum " + typeof (T).Name);
            }
            catch (IndexOutOfRangeException)
            {
                throw new ConfigValidationException(this, row, column, "Out of table range");
            }
        }

        public Range GetRange(int row, int column)
        {
            try
            {
                // GetString already turns index errors into ConfigValidationException, and that
                // exception passes through here untouched.
                return Range.Parse(GetString(row, column));
            }
            catch (FormatException fe)
            {
                throw new ConfigValidationException(this, row, column, "Can't parse as Range : " + fe.Message);
            }
            catch (IndexOutOfRangeException)
            {
                throw new ConfigValidationException(this, row, column, "Out of table range");
            }
        }

        public FloatRange GetFloatRange(int row, int column)
        {
            try
            {
                return FloatRange.Parse(GetString(row, column));
            }
            catch (FormatException fe)
            {
                throw new ConfigValidationException(this, row, column, "Can't parse as FloatRange : " + fe.Message);
            }
            catch (IndexOutOfRangeException)
            {
                throw new ConfigValidationException(this, row, column, "Out of table range");
            }
        }

        /// <summary>
        /// Метод для парсинга нескольких пар Название=значение, A=B, C=D (или ParamName=PropertyType1[,Someting][,PropetyType2,Value]) 
        /// в одну ячейку.  результирующий MultiValueDictionary строится как ParamName->PropKey[->PropValue] - PropValue optional
        /// </summary>
        public MultiValueDictionary<string, string> GetKeyValueList(int row, int col)
        {
            try
            {
                MultiValueDictionary<string, string> dict = new MultiValueDictionary<string, string>();

                // Splits on commas, then splits each part on '=': "Speed = 5, Name=Foo" gives
                // speed -> 5 and name -> Foo. Keys are trimmed and lowercased, values are only
                // trimmed, and "a=b=c" keeps just a -> b. Blank parts between commas are dropped.
                _table[row][col].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(x => x.Split('=')).ForEach(x => dict.Add(x[0].Trim().ToLower(), x[1].Trim())); 

                return dict;
            }
            catch (System.IndexOutOfRangeException)
            {
                throw new ConfigValidationException(this, row, col, "Out of table range");
            }
            catch (Exception e)
            {
                throw new ConfigValidationException(this, row, col, "Can't parse as Name=Value, [Name=Value] ... : " + e.Message);
            }
        }

        protected bool ValidateFilename(string value)
        {
            // Accepts a name made of word characters, commas, spaces or hyphens, then one dot,
            // then exactly three letters. "icon.png" passes, while "icon.jpeg" and "a.b.png" fail.
            var reg = new Regex(@"^[\w,\s-]+\.[A-Za-z]{3}$");
            return reg.IsMatch(value);
        }
        protected bool ValidateString(string value)
        {
            // Whitespace-only text passes; only the empty string fails.
            return value.Length > 0;
        }

        protected bool ValidateID(string value)
        {
            // Allows letters and digits in any script, plus hyphen and underscore: "item_01"
            // passes, while "item 01" and "" fail.
            return value.Length > 0 
                && value.All(x => char.IsLetterOrDigit(x) || '-' == x || '_' == x);
        }

        protected bool ValidateUniqueID(string value, HashSet<string> set)
        {
            // The set is only touched when the ID is valid, and it holds lowercased IDs, so
            // "Sword" after "sword" fails. The caller keeps one set across rows to catch
            // duplicates.
            return ValidateID(value) && set.Add(value.ToLower());
        }

        protected bool ValidateInt(string value)
        {
            int num;
            return int.TryParse(value, out num);
        }

        protected bool ValidatePositiveInt(string value)
        {
            int num;
            // Zero is accepted here, while ValidatePositiveFloat requires a value above zero.
            return int.TryParse(value, out num) && num >= 0;
        }

        protected bool ValidateIntOrEmpty(string value)
        {
            int num;
            return value.IsBlank() || int.TryParse(value, out num);
        }

        protected bool ValidateFloat(string value)
        {
            return Utils.Try(() => Parse.ToFloat(value));
        }

        protected bool ValidatePositiveFloat(string value)
        {
            return ValidateFloat(value) && Parse.ToFloat(value) > 0f;
        }

        protected bool ValidateFloatOrEmpty(string value)
        {
            return value.IsBlank() || Utils.Try(() => Parse.ToFloat(value));
        }

        protected bool ValidateDouble(string value)
        {
            return Utils.Try(() => Parse.ToDouble(value));
        }

        protected bool ValidateDoubleOrEmpty(string value)
        {
            return value.IsBlank() || Utils.Try(() => Parse.ToDouble(value));
        }

        protected bool ValidateDecimal(string value)
        {
            decimal val;
            return decimal.TryParse(value, out val);
        }

        protected bool ValidateBinaryInt(string value)
        {
            int num;
            // Only values that parse to 0 or 1 pass, so "2" fails.
            return int.TryParse(value, out num) && (0 == num || 1 == num);
        }

        protected bool ValidateBool(string value)
        {
            bool result;
            // Accepts "true" or "false" in any case, but not "1" or "0".
            return bool.TryParse(value, out result);
        }

        // Assumptions:
        // 1) All named entries are fiend in enum
        // 2) Flag enums can have a combined ValiationType='A | B'
        protected bool ValidateEnum<T>(string value)
        {
            // Names must match exactly. "A | B" is checked part by part only when T has the Flags
            // attribute; otherwise the whole text must be one defined name.
            foreach (var str in EnumStrings<T>(value))
            {
                if (!Enum.IsDefined(typeof(T), str))
                {
                    return false;
                }
            }
            
            return true;
      }

        protected bool ValidateRange(string value)
        {
            return Utils.Try(() => Range.Parse(value));
        }

        protected bool ValidateFloatRange(string value)
        {
            return Utils.Try(() => FloatRange.Parse(value));
        }

        protected bool ValidateIntArray(string value, char separator)
        {
            int dummyInt;
            // Split always yields at least one part, so the Aggregate below never sees an empty
            // sequence. With ',' as separator, "1,2,3" passes while "1,,3", "" and "1,2," fail.
            string[] components = value.Split(separator);
            // Passes only when every part parses as int.
            return components.Length > 0 && components.Select(s => int.TryParse(s, out dummyInt)).Aggregate((b1, b2) => b1 && b2);
        }

        protected bool ValidateEnumFromInt<T>(string value)
        {
            foreach (var str in EnumStrings<T>(value))
            {
                // A cell that parses as an integer passes whatever its number; otherwise every
                // part must be a defined name.
                if (!ValidateInt(value) && !Enum.IsDefined(typeof(T), str))
                {
                    return false;
                }
            }
            
            return true;
        }

        protected bool ValidateEnumOrEmpty<T>(string value)
        {
            // A null or empty value passes. Otherwise the whole text must be one defined name,
            // because flag combinations are not split here.
            return string.IsNullOrEmpty(value) || Enum.IsDefined(typeof(T), value);
        }

        protected bool ValidateDate(string value)
        {
            // Dates in CSVs are being represented as System.Int32 (ex. 43549) so we can't really
            // perform the full validation here 'DD-MM-YYYY'. It's already fail on load stage.
            int date;
            return int.TryParse(value, out date) && date > 0;
        }

        protected bool ValidateTimeSpan(string value)
        {
            TimeSpan time;
            // Accepts the same two forms GetTimeSpan can read: a number or a TimeSpan string.
            return Utils.Try(() => Parse.ToFloat(value)) || TimeSpan.TryParse(value, out time);
        }
        public bool ValidateKeyValueList(string value) {
            // Every non-empty comma-separated part needs an '=' and a trimmed key that passes
            // ValidateID. Values are not checked, and an empty cell passes because it has no
            // parts.
            return value.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries).Select( x => x.Split('='))
                .All(keyValuePair => keyValuePair.Length >= 2 && ValidateID(keyValuePair[0].Trim()));
        }

        /// <summary>
        /// Validates a value according to specified validation expression.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="col">The col.</param>
        /// <param name="validator">The validator.</param>
        /// <returns>bool</returns>
        protected bool Validation(int row, int col, Predicate<string> validator)
        {
            // An out-of-range cell is reported with its own message and the validator is not
            // called. The failure text is built from the validator's method name, so a method
            // group such as ValidateInt names the check.
            if (!CheckCell(row, col))
            {
                DispatchOnValidationFailedEvent(this, row, col, "Out of table range");
                return false;
            }

            var cellData = _table[row][col];

            if (!validator(cellData))
            {
                ValidationFail(row, col, "Can't validate as " + validator.Method.Name.TrimStart("Validate", StringComparison.InvariantCulture));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Suits checks that need the position, for example to read neighbouring cells through the
        /// getters.
        /// </summary>
        protected bool Validation(int row, int col, Func<int, int, bool> validator)
        {
            if (!CheckCell(row, col))
            {
                DispatchOnValidationFailedEvent(this, row, col, "Out of table range");
                return false;
            }
            if (!validator(row, col))
            {
                ValidationFail(row, col, "Can't validate as " + validator.Method.Name.TrimStart("Validate", StringComparison.InvariantCulture));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Does no range check, so the validator must deal with missing cells itself, and msg is
        /// reported as given.
        /// </summary>
        protected bool Validation(int row, int col, Func<bool> validator, string msg)
        {
            if (!validator())
            {
                ValidationFail(row, col, msg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Dispatches a validation failure event and always returns false
        /// </summary>
        /// <returns>Always false</returns>
        /// <param name="row">Row.</param>
        /// <param name="column">Column.</param>
        /// <param name="msg">Message.</param>
        protected bool ValidationFail(int row, int column, string msg = null)
        {
            DispatchOnValidationFailedEvent(this, row, column, msg);
            return false;
        }

        protected void DispatchOnValidationFailedEvent(IConfigTable table, int row, int column, string msg = null)
        {
            // With no subscribers a failure is silent, though the Validation overloads still
            // return false.
            if (ValidationFailed != null)
            {
                ValidationFailed(this, row, column, msg);
            }
        }

        // Split a string into single names and parse it into names.
        // Doesn't check the values correctness.
        // Single values should work same in this case - when 'is Flag' condition fails.
        private static string[] EnumStrings<T>(string str)
        {
            Type type = typeof(T);
            // The Flags attribute is looked up including inherited attributes, and the text is
            // split only when it contains '|'. Splitting on '|' and space turns both "A | B" and
            // "A|B" into A and B, while "A B" stays one string.
            if (type.GetCustomAttributes(typeof(FlagsAttribute), true).Any() && str.IndexOf('|') != -1)
            {
                return str.Split(new[] {'|', ' '}, StringSplitOptions.RemoveEmptyEntries);
            }
            // Single value - return string as it is.
            return new [] {str};
        }

        protected void ValidateHeader()
        {
            if (HeaderToValidate == null)
            {
                return;
            }
            // Header cells are lowercased but HeaderToValidate entries are not. The first missing
            // name throws, and extra header columns are ignored.
            var lowerHeader = Header.Map(h => h.ToLower()).ToList();

            HeaderToValidate.ForEach(
                (h, i) =>
                {
                    if (!lowerHeader.Contains(h))
                    {
                        throw new ConfigValidationException(this, -1, -1, String.Format("Headers are not valid! Missing value {0}!", h.ToUpper()));
                    }
                }
            );
        }

        public override string ToString()
        {
            string res = string.Empty;
            // Prints data rows only, with each cell followed by a space and each row ended by a
            // newline.
            for(int i = 0; i < _table.Length; i++)
            {
                for(int j = 0; j < _table[i].Length; j++)
                {
                    res+= _table[i][j] + ' ';
                }
                res+="\n";
            }
                return res;
        }

        /// <summary>
        /// Converts a single uppercase column letter to a zero-based index, so 'A' gives 0 and 'C'
        /// gives 2.
        /// </summary>
        protected static int CI (char alpha)  { return alpha - 'A';}

        /// <summary>
        /// Converts a 1-based sheet row number to a data row index: row 2, the first row after the
        /// header, gives 0. This is the inverse of ConfigValidationMessage.Row.
        /// </summary>
        protected static int RI (int row) { return row - 2;}
    }
}
