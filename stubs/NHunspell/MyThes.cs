// Stand-in for NHunspell's MyThes, ThesResult and ThesMeaning: reads the MyThes .idx/.dat files itself,
// only the entry that is asked for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace NHunspell
{
    public class MyThes : IDisposable
    {
        private readonly string idxFile, datFile;

        public MyThes(string idxFile, string datFile)
        {
            this.idxFile = idxFile;
            this.datFile = datFile;
        }

        // .idx: two header lines, then "word|byte offset"; at that offset the .dat holds "word|n" and n
        // lines "(part of speech)|synonym|...". Hunspell is taken as NHunspell's signature has it.
        public ThesResult Lookup(string word, Hunspell stemming)
        {
            string key = word.ToLowerInvariant() + "|";
            string entry = File.ReadLines(idxFile).Skip(2).FirstOrDefault(l => l.StartsWith(key, StringComparison.Ordinal));
            if (entry == null)
                return null;
            using (FileStream dat = File.OpenRead(datFile))
            {
                dat.Seek(long.Parse(entry.Substring(key.Length)), SeekOrigin.Begin);
                StreamReader reader = new StreamReader(dat, Encoding.UTF8);
                int count = int.Parse(reader.ReadLine().Split('|')[1]);
                ThesResult result = new ThesResult();
                for (int i = 0; i < count; i++)
                {
                    string[] fields = reader.ReadLine().Split('|');
                    result.Meanings.Add(new ThesMeaning { Description = fields[0], Synonyms = fields.Skip(1).ToList() });
                }
                return result;
            }
        }

        public void Dispose() { }
    }

    public class ThesResult
    {
        public List<ThesMeaning> Meanings { get; } = new List<ThesMeaning>();
    }

    public class ThesMeaning
    {
        public string Description { get; set; }
        public List<string> Synonyms { get; set; }
    }
}
