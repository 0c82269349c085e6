using System.Collections.Generic;
using System.Text;

/// <summary>
/// Читает ASCII-файл FBX по лексемам: разделители - пробелы и запятые, фигурные скобки - отдельные
/// лексемы, ключи сохраняют двоеточие, кавычки остаются на месте, строки комментариев ";" тоже лексемы.
/// </summary>
public class FBXReader
{
    private readonly List<string> tokens = new List<string>();
    private int position;

    /// <summary>
    /// Null content gives an empty token list. Whitespace and commas only split; braces split and
    /// are kept as tokens. Whitespace inside quotes also splits, so a quoted value with spaces
    /// becomes several tokens. Example: Model: 1, "a" { gives Model:, 1, "a", {.
    /// </summary>
    public FBXReader(string content)
    {
        StringBuilder token = new StringBuilder();
        foreach (char c in content ?? string.Empty)
        {
            if (char.IsWhiteSpace(c) || c == ',' || c == '{' || c == '}')
            {
                if (token.Length > 0)
                {
                    tokens.Add(token.ToString());
                    token.Length = 0;
                }
                if (c == '{' || c == '}')
                {
                    tokens.Add(c.ToString());
                }
            }
            else
            {
                token.Append(c);
            }
        }
        if (token.Length > 0)
        {
            tokens.Add(token.ToString());
        }
    }

    /// <summary>
    /// Следующая лексема; eof - лексем больше нет.
    /// </summary>
    public string NextToken(out bool eof)
    {
        // Past the end this returns an empty string. eof turns true together with the last real
        // token, so the caller must still use the token returned alongside eof.
        string token = position < tokens.Count ? tokens[position++] : string.Empty;
        eof = position >= tokens.Count;
        return token;
    }

    /// <summary>
    /// Пропускает лексемы до указанной, сама она остаётся следующей.
    /// </summary>
    public void ReadUntilToken(string token)
    {
        // If the token never occurs, position ends past the last token and every later read
        // reports eof.
        while (position < tokens.Count && tokens[position] != token)
        {
            position++;
        }
    }

    public string[] GetTokens(int count, out bool eof)
    {
        List<string> result = new List<string>();
        // Near the end this returns fewer than count tokens, down to none.
        while (result.Count < count && position < tokens.Count)
        {
            result.Add(tokens[position++]);
        }
        eof = position >= tokens.Count;
        return result.ToArray();
    }

    /// <summary>
    /// Лексемы до первой из стоп-лексем, которая остаётся следующей.
    /// </summary>
    public string[] GetTokensUntilToken(out bool eof, params string[] stops)
    {
        List<string> result = new List<string>();
        // If no stop token occurs, this consumes everything that is left.
        while (position < tokens.Count && System.Array.IndexOf(stops, tokens[position]) < 0)
        {
            result.Add(tokens[position++]);
        }
        eof = position >= tokens.Count;
        return result.ToArray();
    }
}
