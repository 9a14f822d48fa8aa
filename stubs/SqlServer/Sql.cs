// The database of the SQL Server stand-in: tables in memory and the statement forms the program
// sends (CREATE TABLE, CREATE PROCEDURE, INSERT, IF NOT EXISTS (SELECT ...) INSERT, DELETE,
// SELECT * and SELECT MAX(col), BACKUP DATABASE). Anything else is answered with an SQL error.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServer;

public class SqlError : Exception
{
    public SqlError(int number, string message) : base(message)
    {
        Number = number;
    }

    public int Number { get; }
}

public class Column
{
    public string Name;
    public string Type;
    public bool IsInt => Regex.IsMatch(Type, "^(int|bigint|smallint|tinyint|bit)$", RegexOptions.IgnoreCase);
}

public class Table
{
    public string Name;
    public List<Column> Columns = new List<Column>();
    public List<object[]> Rows = new List<object[]>();
}

public class StoredProcedure
{
    public string Source;
    public string Body;
    public List<string> Parameters = new List<string>();
}

public class Result
{
    public IList<Column> Columns;
    public List<object[]> Rows = new List<object[]>();
    public long Count;
}

public class Database
{
    private static readonly string[] DateFormats = { "M/d/yyyy", "M/d/yyyy H:mm:ss", "M/d/yyyy h:mm:ss tt", "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.fff", "H:mm:ss" };
    private readonly Dictionary<string, Table> _tables = new Dictionary<string, Table>(StringComparer.OrdinalIgnoreCase);
    public readonly Dictionary<string, StoredProcedure> Procedures = new Dictionary<string, StoredProcedure>(StringComparer.OrdinalIgnoreCase);

    // A script is split into batches at lines that hold only GO.
    public void RunScript(string script)
    {
        foreach (var batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            Execute(batch, new Dictionary<string, object>()).ToList();
    }

    public IEnumerable<Result> Execute(string sql, Dictionary<string, object> parameters)
    {
        var results = new List<Result>();
        lock (this)
        {
            var parser = new Parser(sql, parameters);
            while (parser.SkipSemicolons())
            {
                var start = parser.Start;
                var statement = ParseStatement(parser);
                var result = statement();
                Console.WriteLine($"{Regex.Replace(sql.Substring(start, parser.Position - start), @"\s+", " ").Trim()} -- {result.Count} row(s)");
                results.Add(result);
            }
        }
        return results;
    }

    private Func<Result> ParseStatement(Parser p)
    {
        if (p.Accept("CREATE"))
            return p.Accept("TABLE") ? ParseCreateTable(p) : ParseCreateProcedure(p);
        if (p.Accept("INSERT"))
            return ParseInsert(p);
        if (p.Accept("DELETE"))
        {
            p.Accept("FROM");
            var table = ParseTable(p);
            var where = ParseWhere(p, table);
            return () => new Result { Count = table.Rows.RemoveAll(where) };
        }
        if (p.Accept("SELECT"))
            return ParseSelect(p);
        if (p.Accept("IF"))
        {
            p.Expect("NOT");
            p.Expect("EXISTS");
            p.Expect("(");
            p.Expect("SELECT");
            var exists = ParseSelect(p);
            p.Expect(")");
            var then = ParseStatement(p);
            return () => exists().Rows.Count == 0 ? then() : new Result();
        }
        if (p.Accept("BACKUP"))
            return ParseBackup(p);
        throw p.SyntaxError();
    }

    private Func<Result> ParseCreateTable(Parser p)
    {
        var table = new Table { Name = p.Name() };
        p.Expect("(");
        do
        {
            table.Columns.Add(new Column { Name = p.Name(), Type = p.Name() });
            // Everything after a column's type up to the next comma is skipped, so NOT NULL,
            // DEFAULT, PRIMARY KEY and IDENTITY are never applied here. SQL Server enforces them.
            p.SkipTo(",", ")");
        } while (p.Accept(","));
        p.Expect(")");
        return () =>
        {
            if (!_tables.TryAdd(table.Name, table))
                throw new SqlError(2714, $"There is already an object named '{table.Name}' in the database.");
            return new Result();
        };
    }

    // The procedure keeps its parameters' names and the rest of the batch as its body.
    private Func<Result> ParseCreateProcedure(Parser p)
    {
        if (!p.Accept("PROCEDURE"))
            p.Expect("PROC");
        var name = p.Name();
        var procedure = new StoredProcedure { Source = p.Source };
        while (!p.Accept("AS"))
        {
            procedure.Parameters.Add(p.Variable().TrimStart('@'));
            p.SkipTo(",", "AS");
            p.Accept(",");
        }
        procedure.Body = p.Rest();
        return () =>
        {
            if (!Procedures.TryAdd(name, procedure))
                throw new SqlError(2714, $"There is already an object named '{name}' in the database.");
            return new Result();
        };
    }

    private Func<Result> ParseInsert(Parser p)
    {
        p.Expect("INTO");
        var table = ParseTable(p);
        var indexes = new List<int>();
        // A column list is required here, while SQL Server also accepts INSERT ... VALUES without
        // one.
        p.Expect("(");
        do
            indexes.Add(ColumnIndex(table, p.Name()));
        while (p.Accept(","));
        p.Expect(")");
        p.Expect("VALUES");
        p.Expect("(");
        var values = new List<Func<object[], object>>();
        do
            values.Add(ParseOperand(p, table));
        while (p.Accept(","));
        p.Expect(")");
        if (values.Count != indexes.Count)
            throw new SqlError(110, "There are fewer columns in the INSERT statement than values specified in the VALUES clause.");
        return () =>
        {
            var row = new object[table.Columns.Count];
            for (var i = 0; i < indexes.Count; i++)
                row[indexes[i]] = Store(table.Columns[indexes[i]], values[i](row));
            table.Rows.Add(row);
            return new Result { Count = 1 };
        };
    }

    private Func<Result> ParseSelect(Parser p)
    {
        string max = null;
        if (p.Accept("MAX"))
        {
            p.Expect("(");
            max = p.Name();
            p.Expect(")");
        }
        else
            p.Expect("*");
        p.Expect("FROM");
        var table = ParseTable(p);
        if (p.Accept("WITH"))
        {
            p.Expect("(");
            p.Expect("NOLOCK");
            p.Expect(")");
        }
        var where = ParseWhere(p, table);
        if (max == null)
            return () =>
            {
                var rows = table.Rows.Where(r => where(r)).Select(r => (object[])r.Clone()).ToList();
                return new Result { Columns = table.Columns, Rows = rows, Count = rows.Count };
            };
        var index = ColumnIndex(table, max);
        return () =>
        {
            var found = table.Rows.Where(r => where(r) && r[index] != null).Select(r => r[index]).ToList();
            var top = found.Count == 0 ? null : found.Aggregate((a, b) => Compare(a, b) >= 0 ? a : b);
            var column = new Column { Name = string.Empty, Type = table.Columns[index].Type };
            return new Result { Columns = new[] { column }, Rows = { new[] { top } }, Count = 1 };
        };
    }

    // The file holds the database as a script this stand-in can load again.
    private Func<Result> ParseBackup(Parser p)
    {
        p.Expect("DATABASE");
        ParseOperand(p, null);
        p.Expect("TO");
        p.Expect("DISK");
        p.Expect("=");
        var disk = ParseOperand(p, null);
        p.SkipTo(";");
        return () =>
        {
            var path = Convert.ToString(disk(null));
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!Directory.Exists(dir))
                throw new SqlError(3201, $"Cannot open backup device '{path}'. Operating system error 3(The system cannot find the path specified.).");
            var script = new StringBuilder();
            foreach (var table in _tables.Values)
            {
                script.AppendLine($"CREATE TABLE {table.Name} ({string.Join(", ", table.Columns.Select(c => c.Name + " " + c.Type))});");
                foreach (var row in table.Rows)
                    script.AppendLine($"INSERT INTO {table.Name}({string.Join(", ", table.Columns.Select(c => c.Name))}) VALUES ({string.Join(", ", row.Select(Literal))});");
            }
            foreach (var procedure in Procedures.Values)
                script.AppendLine("GO").AppendLine(procedure.Source.Trim()).AppendLine("GO");
            File.WriteAllText(path, script.ToString());
            return new Result();
        };
    }

    private Table ParseTable(Parser p)
    {
        var name = p.Name();
        return _tables.TryGetValue(name, out var table) ? table : throw new SqlError(208, $"Invalid object name '{name}'.");
    }

    private static int ColumnIndex(Table table, string name)
    {
        var index = table.Columns.FindIndex(c => c.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        return index >= 0 ? index : throw new SqlError(207, $"Invalid column name '{name}'.");
    }

    // WHERE: comparisons joined by AND; a comparison with NULL is never true.
    private static Predicate<object[]> ParseWhere(Parser p, Table table)
    {
        var conditions = new List<Predicate<object[]>>();
        if (p.Accept("WHERE"))
        {
            do
            {
                var left = ParseOperand(p, table);
                var op = p.Next();
                var right = ParseOperand(p, table);
                Func<int, bool> test = op switch
                {
                    "=" => c => c == 0,
                    "<" => c => c < 0,
                    "<=" => c => c <= 0,
                    ">" => c => c > 0,
                    ">=" => c => c >= 0,
                    "<>" or "!=" => c => c != 0,
                    _ => throw p.SyntaxError(op)
                };
                conditions.Add(r =>
                {
                    var a = left(r);
                    var b = right(r);
                    return a != null && b != null && test(Compare(a, b));
                });
            } while (p.Accept("AND"));
        }
        return r => conditions.All(c => c(r));
    }

    private static Func<object[], object> ParseOperand(Parser p, Table table)
    {
        // The target type is read and dropped, so CONVERT(int, '12') gives the text '12'. SQL
        // Server converts the value or raises an error.
        if (p.Accept("CONVERT"))
        {
            p.Expect("(");
            p.Name();
            p.Expect(",");
            var inner = ParseOperand(p, table);
            p.Expect(")");
            return inner;
        }
        if (p.Accept("NULL"))
            return r => null;
        var token = p.Next();
        if (token.StartsWith('@'))
        {
            var value = p.Parameter(token);
            return r => value;
        }
        if (token.StartsWith('\''))
        {
            var text = token.Substring(1, token.Length - 2).Replace("''", "'");
            return r => text;
        }
        if (long.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number))
            return r => number;
        if (table == null)
            return r => token;
        var index = ColumnIndex(table, token.Trim('[', ']'));
        return r => r[index];
    }

    private static object Store(Column column, object value)
    {
        if (value == null)
            return null;
        // Every non-integer column, dates and decimals included, holds text. Comparisons then go
        // through Compare's guessing rather than the declared type as in SQL Server.
        if (!column.IsInt)
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        // There is no range check, so 300 goes into a tinyint and 5 into a bit as given. SQL
        // Server raises an overflow for the first and stores 1 for the second.
        return long.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), out var number)
            ? number
            : throw new SqlError(245, $"Conversion failed when converting the varchar value '{value}' to data type int.");
    }

    private static string Literal(object value) =>
        value == null ? "NULL" : value is long n ? n.ToString(CultureInfo.InvariantCulture) : "'" + value.ToString().Replace("'", "''") + "'";

    // Two values compare as dates and times where both read as one, else as numbers, else as text.
    public static int Compare(object a, object b)
    {
        if (AsDate(a, out var da) && AsDate(b, out var db))
            return da.CompareTo(db);
        if (AsNumber(a, out var na) && AsNumber(b, out var nb))
            return na.CompareTo(nb);
        return string.Compare(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
    }

    private static bool AsDate(object value, out DateTime date)
    {
        date = default;
        return value is string s && DateTime.TryParseExact(s.Trim(), DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
    }

    private static bool AsNumber(object value, out decimal number) =>
        decimal.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Number, CultureInfo.InvariantCulture, out number);
}

public class Parser
{
    private static readonly Regex TokenPattern = new Regex(
        @"\s+|--[^\n]*|/\*.*?\*/|(?<t>[Nn]?'(?:[^']|'')*'|\[[^\]]*\]|@?[A-Za-z_#][A-Za-z0-9_#$]*|-?\d+(?:\.\d+)?|<=|>=|<>|!=|[(),;=<>*.])",
        RegexOptions.Singleline);
    private readonly List<(string Text, int Start, int End)> _tokens = new List<(string, int, int)>();
    private readonly Dictionary<string, object> _parameters;
    private int _index;

    public Parser(string sql, Dictionary<string, object> parameters)
    {
        Source = sql;
        _parameters = parameters;
        var position = 0;
        foreach (Match match in TokenPattern.Matches(sql))
        {
            if (match.Index != position)
                throw new SqlError(102, $"Incorrect syntax near '{sql.Substring(position, 1)}'.");
            position = match.Index + match.Length;
            var token = match.Groups["t"];
            if (token.Success)
                _tokens.Add((token.Value.StartsWith("N'") || token.Value.StartsWith("n'") ? token.Value.Substring(1) : token.Value, token.Index, token.Index + token.Length));
        }
        if (position != sql.Length)
            throw new SqlError(102, $"Incorrect syntax near '{sql.Substring(position, 1)}'.");
    }

    public string Source { get; }

    public int Position => _index == 0 ? 0 : _tokens[_index - 1].End;

    public int Start => _index < _tokens.Count ? _tokens[_index].Start : Source.Length;

    private string Peek => _index < _tokens.Count ? _tokens[_index].Text : null;

    public bool SkipSemicolons()
    {
        while (Accept(";"))
        {
        }
        return Peek != null;
    }

    public bool Accept(string word)
    {
        if (!string.Equals(Peek, word, StringComparison.OrdinalIgnoreCase))
            return false;
        _index++;
        return true;
    }

    public void Expect(string word)
    {
        if (!Accept(word))
            throw SyntaxError();
    }

    public string Next() => Peek != null ? _tokens[_index++].Text : throw SyntaxError();

    public string Name()
    {
        var name = Next();
        return char.IsLetter(name[0]) || name[0] == '_' || name[0] == '[' || name[0] == '#' ? name.Trim('[', ']') : throw SyntaxError(name);
    }

    public string Variable()
    {
        var name = Next();
        return name.StartsWith('@') ? name : throw SyntaxError(name);
    }

    public object Parameter(string name) =>
        _parameters.TryGetValue(name.TrimStart('@'), out var value) ? value : throw new SqlError(137, $"Must declare the scalar variable \"{name}\".");

    // Skips to the next of the given tokens outside parentheses, or to the end.
    public void SkipTo(params string[] words)
    {
        for (var depth = 0; Peek != null; _index++)
        {
            if (depth == 0 && words.Any(w => string.Equals(Peek, w, StringComparison.OrdinalIgnoreCase)))
                return;
            depth += Peek == "(" ? 1 : Peek == ")" ? -1 : 0;
        }
    }

    public string Rest()
    {
        var rest = Peek == null ? string.Empty : Source.Substring(_tokens[_index].Start);
        _index = _tokens.Count;
        return rest;
    }

    public SqlError SyntaxError(string near = null) =>
        new SqlError(102, $"Incorrect syntax near '{near ?? Peek ?? "end of batch"}'.");
}
