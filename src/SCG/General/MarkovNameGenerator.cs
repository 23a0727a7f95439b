/*
 * The constructor trims and upper-cases each sample, then maps every order-long run of letters to
 * the letters that follow it; NextName walks that map from a sample's opening letters. The given
 * set lives as long as the generator, so one instance avoids repeating its own names across calls.
 */
using System;
using System.Collections.Generic;

namespace SCG.General
{
    /// <summary>
    /// Makes up names that read like the sample names: a name starts as a sample does, and each
    /// next letter is drawn from the letters that follow the same last `order` letters in the
    /// samples. Names are at least minLength long and neither a sample nor one already given.
    /// </summary>
    public class MarkovNameGenerator
    {
        /// <summary>
        /// After this many tries, NextName returns the last name it built, even if that name is
        /// short, is a sample or was already given.
        /// </summary>
        private const int MAX_ATTEMPTS = 100;

        private readonly Dictionary<string, List<char>> chains = new Dictionary<string, List<char>>();
        private readonly List<string> samples = new List<string>();
        private readonly HashSet<string> given = new HashSet<string>();
        private readonly int order;
        private readonly int minLength;
        private readonly Random random = new Random();

        public MarkovNameGenerator(IEnumerable<string> _sampleNames, int _order, int _minLength)
        {
            // With order 0 every key is the empty string, so each letter is drawn from the pooled
            // letters of all samples.
            order = Math.Max(0, _order);
            minLength = Math.Max(1, _minLength);

            foreach (string sample in _sampleNames)
            {
                string word = sample.Trim().ToUpperInvariant();
                if (word.Length > order)
                    samples.Add(word);
            }

            foreach (string word in samples)
            {
                // With order 2, "ANNA" adds 'N' under "AN" and 'A' under "NN".
                for (int letter = 0; letter + order < word.Length; letter++)
                {
                    string key = word.Substring(letter, order);
                    List<char> next;
                    if (!chains.TryGetValue(key, out next))
                    {
                        next = new List<char>();
                        chains[key] = next;
                    }
                    // Duplicates are kept, so a follower seen more often is drawn more often.
                    next.Add(word[letter + order]);
                }
            }
        }

        public string NextName
        {
            get
            {
                // With no usable samples, the empty string is returned and given is left
                // unchanged.
                if (samples.Count == 0)
                    return string.Empty;

                string name = string.Empty;
                for (int attempt = 0; attempt < MAX_ATTEMPTS; attempt++)
                {
                    name = samples[random.Next(samples.Count)].Substring(0, order);
                    // The target length is another random sample's length, raised to minLength if
                    // needed.
                    int length = Math.Max(minLength, samples[random.Next(samples.Count)].Length);
                    List<char> next;
                    // Stops at the target length, or when the last order letters only ever end a
                    // sample. With "ANNA", "NA" has no entry.
                    while (name.Length < length && chains.TryGetValue(name.Substring(name.Length - order), out next))
                        name += next[random.Next(next.Count)];

                    if (name.Length >= minLength && !samples.Contains(name) && !given.Contains(name))
                        break;
                }

                // Even a fallback name that failed the checks is recorded.
                given.Add(name);
                // The first letter stays upper case, so "ANNA" becomes "Anna".
                return name.Length > 0 ? name.Substring(0, 1) + name.Substring(1).ToLowerInvariant() : name;
            }
        }
    }
}
