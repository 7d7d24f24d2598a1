// Stand-in for NHunspell's Hunspell: spelling and suggestions are handed on to WeCantSpell.Hunspell.
using System;
using System.Collections.Generic;
using System.Linq;
using WeCantSpell.Hunspell;

namespace NHunspell
{
    public class Hunspell : IDisposable
    {
        private readonly WordList words;

        public Hunspell(string affFile, string dicFile)
        {
            words = WordList.CreateFromFiles(dicFile, affFile);
        }

        public bool Spell(string word) => words.Check(word);

        public List<string> Suggest(string word) => words.Suggest(word).ToList();

        public void Dispose() { }
    }
}
