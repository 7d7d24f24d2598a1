/*
 * A multiline text box that, when a non-letter key is typed right after a word, checks that word
 * with Hunspell and shows a popup list inside the box. Misspelled words get suggestions on a red
 * background; otherwise the thesaurus meanings, each followed by indented synonyms, appear on
 * green. setWordEnds stores the word's bounds in shared fields, which getWord, the key-press
 * handler and the list click handler all read. Clicking an entry replaces that stored span and
 * moves the caret past it. Letters, backspace, several navigation keys and clicks on the box hide
 * the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using NHunspell;

public class classTextBoxSpellChecker : TextBox
{
   /// <summary>
   /// The letters that count as part of a word; any other character, including digits, apostrophes
   /// and hyphens, ends a word.
   /// </summary>
   private const string strAlphaChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ" +
       "ÀÁÂÃÄÅàáâãäåÇçÈÉÊËèéêëÌÍÎÏìíîÐÑñÒÓÔÕÖ" +
       "ðòóôõöŠšÙÚÛÜùúûüÝŸýÿŽžÆŒæœ";
   /// <summary>
   /// Dictionary and thesaurus files are opened by these names on every lookup.
   /// </summary>
   private const string en_us_DicFilename = "en_us.dic";
   private const string en_us_AffFilename = "en_us.aff";
   private const string th_en_us_idx = "th_en_us_new.idx";
   private const string th_en_us_dat = "th_en_us_new.dat";
  
   /// <summary>
   /// Word bounds from the last setWordEnds call: intStartWord is inclusive, intEndWord exclusive;
   /// lstBox_Click uses them to know what to replace.
   /// </summary>
   private string strWord;
   private int intStartWord;
   private int intEndWord;

   /// <summary>
   /// The popup is a child control of the text box, so its Top and Left are in the text box's
   /// client coordinates.
   /// </summary>
   public ListBox lstBox = new ListBox();
   private bool bolShowSpellChecker = true;
   private bool bolShowThesaurus = true;

   public classTextBoxSpellChecker()
   {
       this.Multiline = true;
       this.KeyPress += new KeyPressEventHandler(classTextBoxSpellChecker_KeyPress);
       this.Controls.Add(lstBox);
       lstBox.Visible = false;
       lstBox.Width = 250;
       lstBox.Click += new EventHandler(lstBox_Click);
       this.FontChanged += new EventHandler(classTextBoxSpellChecker_FontChanged);
       this.Click += new EventHandler(classTextBoxSpellChecker_Click);
       this.KeyDown += new KeyEventHandler(classTextBoxSpellChecker_KeyDown);
   }
   /// <summary>
   /// Moving the caret or changing text through these keys makes the stored word bounds stale, so
   /// the list is hidden.
   /// </summary>
   void classTextBoxSpellChecker_KeyDown(object sender, KeyEventArgs e)
   {
       switch (e.KeyCode)
       {
           case Keys.Tab:
           case Keys.Return:
           case Keys.Prior:
           case Keys.Next:
           case Keys.Home:
           case Keys.Left:
           case Keys.Up:
           case Keys.Right:
           case Keys.Down:
           case Keys.Delete:
               lstBox.Visible = false;
               break;
       }
   }
   void classTextBoxSpellChecker_Click(object sender, EventArgs e)
   {
       lstBox.Visible = false;
   }
   void classTextBoxSpellChecker_FontChanged(object sender, EventArgs e)
   {
       // The list always gets this fixed font, whatever font the box now has; its line height sets
       // the popup's height in showLstBox.
       lstBox.Font = new System.Drawing.Font("ms sans-serif", 10F);
   }
   private bool CharIsAlpha(char c)
   {
       return strAlphaChars.Contains(c);
   }
   private bool CharIsAlpha(string strChar)
   {
       return strAlphaChars.Contains(strChar);
   }
  
   /// <summary>
   /// Recomputes the bounds from the caret and returns the trimmed word, or an empty string when
   /// the span is empty or out of range.
   /// </summary>
   public string getWord()
   {
       setWordEnds();
       if (intStartWord >= 0 && intStartWord < this.Text.Length && intEndWord > intStartWord && intEndWord <= this.Text.Length)
       {
           return this.Text.Substring(intStartWord, intEndWord - intStartWord).Trim();
       }
       return "";
   }
   /// <summary>
   /// Walks left from the caret over letters for the start, then right over letters for the end.
   /// Example: in "the cat" with the caret at 5 ("c|at"), the start backs up to 4 and the end
   /// advances to 7, giving "cat".
   /// </summary>
   private void setWordEnds()
   {
       intStartWord = this.SelectionStart;
       while (intStartWord > 0 && CharIsAlpha(this.Text[intStartWord - 1]))
       {
           intStartWord -= 1;
       }
       intEndWord = this.SelectionStart;
       // Stops at Text.Length or at a non-letter; with no letter before the caret (as at 0) the loop
       // never runs, so intEndWord equals intStartWord and no word is reported.
       while (intEndWord < this.Text.Length && intEndWord > intStartWord && CharIsAlpha(this.Text[intEndWord]))
       {
           intEndWord += 1;
       }
   }

   public bool spellChecker
   {
       set
       {
           bolShowSpellChecker = value;
       }
       get
       {
           return bolShowSpellChecker;
       }
   }
   public bool thesaurus
   {
       set
       {
           bolShowThesaurus = value;
       }
       get
       {
           return bolShowThesaurus;
       }
   }
  
   /// <summary>
   /// An empty list leaves the popup as it was, even if visible. Otherwise it sits one text line
   /// below the character before the caret, one row per item plus one, capped at half the box
   /// height: 4 items with 16-pixel rows give 80 pixels.
   /// </summary>
   public void showLstBox(List<string> listWords)
   {
       if (listWords.Count > 0)
       {
           lstBox.Items.Clear();
           foreach (string w in listWords)
           {
               lstBox.Items.Add(w);
           }
           Point pt = new Point();
           if (this.SelectionStart > 1)
           {
               pt = this.GetPositionFromCharIndex(this.SelectionStart - 1);
           }
           else
           {
               pt = new Point(0, 0);
           }
           lstBox.Top = pt.Y + this.Font.Height + 3;
           lstBox.Left = pt.X;
           lstBox.Height = (1 + lstBox.Items.Count) * lstBox.Font.Height;
           if (lstBox.Height > this.Height / 2)
           {
               lstBox.Height = this.Height / 2;
           }
           // If it would run past the bottom it flips above the line, shrinking when that would
           // pass the top; past the right edge it shifts left by its own width.
           if (lstBox.Top + lstBox.Height > this.Height)
           {
               lstBox.Top = pt.Y - this.Font.Height - 3 - lstBox.Height;
               if (lstBox.Top < 0)
               {
                   lstBox.Height = lstBox.Height + lstBox.Top;
                   lstBox.Top = 0;
               }
           }
           if (lstBox.Left + lstBox.Width > this.Width)
           {
               lstBox.Left = pt.X - lstBox.Width;
           }
           lstBox.Visible = true;
       }
   }
   void classTextBoxSpellChecker_KeyPress(object sender, KeyPressEventArgs e)
   {
       // Backspace edits the word like a letter does, so it too hides the list.
       if (CharIsAlpha(e.KeyChar) || e.KeyChar == '\b')
       {
           lstBox.Visible = false;
           return;
       }
       else
       {
           // KeyPress runs before the typed character is inserted, so a word ending exactly at the
           // caret is the one just finished.
           setWordEnds();
           // An empty span means no word sits before the caret, and a word that runs on past the
           // caret is split by this key; either way the popup is hidden instead of looked up.
           if (intEndWord > intStartWord && intEndWord == this.SelectionStart)
           {
               strWord = getWord();
               // A fresh Hunspell instance, and below a MyThes instance, is created per lookup and
               // disposed when its block ends.
               using (Hunspell spell = new Hunspell(en_us_AffFilename, en_us_DicFilename))
               {
                   if (bolShowSpellChecker)
                   {
                       bool spellOk = spell.Spell(strWord);
                       if (!spellOk)
                       {
                           List<string> suggestions = spell.Suggest(strWord);
                           showLstBox(suggestions);
                           lstBox.BackColor = Color.Red;
                           // Returning here skips the thesaurus for misspelled words; with no
                           // suggestions the colour still changes but the popup is not shown.
                           return;
                       }
                   }
                   if (bolShowThesaurus)
                   {
                       using (MyThes thes = new MyThes(th_en_us_idx, th_en_us_dat))
                       {
                           List<string> listSynonyms = new List<string>();
                          
                           ThesResult tr = thes.Lookup(strWord, spell);
                           if (tr != null)
                           {
                               // Descriptions go in flush left and synonyms indented by five
                               // spaces; lstBox_Click trims the indent before replacing.
                               foreach (ThesMeaning meaning in tr.Meanings)
                               {
                                   listSynonyms.Add(meaning.Description);
                                   foreach (string s in meaning.Synonyms)
                                       listSynonyms.Add("     " + s);
                               }
                           }
                           showLstBox(listSynonyms);
                           lstBox.BackColor = Color.Green;
                           return;
                       }
                   }
               }

           }
           else
           {
               lstBox.Visible = false;
               return;
           }
       }
   }
   void lstBox_Click(object sender, EventArgs e)
   {
       // After a separator is typed this offset is 1. Example: "teh " with the caret at 4 and the
       // word at 0..3; choosing "the" puts the caret at 0 + 3 + 1 = 4, after the space.
       int intOffsetFromEndWord = this.SelectionStart - intEndWord;
       //Be sure we are not "Selecting Meaning for..."

       if (lstBox.SelectedItem == null)
       {
           return;
       }
       string strReplacementWord = lstBox.SelectedItem.ToString().Trim();
       // Only an entry reading "meaning" in any letter case is ignored; every other entry, meaning
       // descriptions included, replaces the word.
       if (strReplacementWord.ToUpper().CompareTo("MEANING") != 0)
       {
           this.Text = this.Text.Remove(intStartWord, intEndWord - intStartWord);
           this.Text = this.Text.Insert(intStartWord, strReplacementWord);
           lstBox.Visible = false;
           this.SelectionStart = intStartWord + strReplacementWord.Length + intOffsetFromEndWord;
           this.SelectionLength = 0;
       }
   }
}
