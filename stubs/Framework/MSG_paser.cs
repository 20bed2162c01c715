// Stands in for the maker's framework's server message reader: '|'-separated tokens.
public class MSG_paser
{
    readonly string[] _tokens;
    int _next;

    public MSG_paser(string message) { _tokens = (message ?? string.Empty).Split('|'); }

    /// <summary>The next token; an empty string past the end.</summary>
    public string NextToken() { return _next < _tokens.Length ? _tokens[_next++] : string.Empty; }
}
