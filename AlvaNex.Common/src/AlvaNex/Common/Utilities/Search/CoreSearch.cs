using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace AlvaNex.Common.Utilities.Search
{
    /// <summary>
    /// Word index over text resources: Get(query) returns the values of the resources one of whose
    /// words starts with the query (or equals it, with wholeWordsOnly), in insertion order.
    /// Characters matching ignoredCharactersPattern are dropped from keys and queries before
    /// matching; a query shorter than minimumQueryLength finds nothing.
    /// </summary>
    public class CoreSearch
    {
        private readonly bool _caseSensitive;
        private readonly bool _wholeWordsOnly;
        private readonly Regex _ignoredCharacters;
        private readonly int _minimumQueryLength;
        private readonly List<Tuple<string[], string>> _resources = new List<Tuple<string[], string>>();

        public CoreSearch(bool caseSensitive, bool wholeWordsOnly, string ignoredCharactersPattern, int minimumQueryLength)
        {
            _caseSensitive = caseSensitive;
            _wholeWordsOnly = wholeWordsOnly;
            _ignoredCharacters = string.IsNullOrEmpty(ignoredCharactersPattern) ? null : new Regex(ignoredCharactersPattern);
            _minimumQueryLength = minimumQueryLength;
        }

        public void InsertResource(string key, string value)
        {
            var words = Normalize(key).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            _resources.Add(Tuple.Create(words, value));
        }

        public IEnumerable<string> Get(string query)
        {
            var term = Normalize(query).Trim();
            if (term.Length == 0 || term.Length < _minimumQueryLength)
            {
                return Enumerable.Empty<string>();
            }

            return _resources
                .Where(r => r.Item1.Any(w => _wholeWordsOnly ? w == term : w.StartsWith(term, StringComparison.Ordinal)))
                .Select(r => r.Item2)
                .Distinct()
                .ToList();
        }

        private string Normalize(string text)
        {
            text = text ?? string.Empty;
            if (_ignoredCharacters != null)
            {
                text = _ignoredCharacters.Replace(text, string.Empty);
            }

            return _caseSensitive ? text : text.ToLowerInvariant();
        }
    }
}
