/*
 * Tests classTextBoxSpellChecker by raising its protected key and click events through a small
 * subclass, on a form shown on screen. Type sets text and caret, then presses one key; Choose
 * selects a list entry and clicks it by reflection; Show places the caret, fills the popup and
 * returns where the word's last letter sits. The facts check popup colors and contents, word
 * replacement, which inputs hide the popup, both switches, getWord and popup placement. Each test
 * gets a fresh form and box, disposed afterwards.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Drives the control as Windows Forms does, by raising its own events, with the real dictionary files.
public class SpellCheckerTests : IDisposable
{
    /// <summary>
    /// Exposes the protected On* methods so tests can raise key presses, key downs and clicks
    /// directly.
    /// </summary>
    class Box : classTextBoxSpellChecker
    {
        public void Press(char c) => OnKeyPress(new KeyPressEventArgs(c));
        public void Down(Keys k) => OnKeyDown(new KeyEventArgs(k));
        public void Tap() => OnClick(EventArgs.Empty);
    }

    /// <summary>
    /// The placement asserts depend on this 300 by 240 client size.
    /// </summary>
    readonly Form form = new Form { ClientSize = new Size(300, 240) };
    readonly Box box = new Box { Dock = DockStyle.Fill };

    public SpellCheckerTests()
    {
        form.Controls.Add(box);
        form.Show();
    }

    public void Dispose() => form.Dispose();

    void Type(string text, int caret, char key)
    {
        box.Text = text;
        box.SelectionStart = caret;
        box.Press(key);
    }

    string[] Items => box.lstBox.Items.Cast<string>().ToArray();

    void Choose(int index)
    {
        box.lstBox.SelectedIndex = index;
        // lstBox is not a Box, so its protected OnClick is reached by reflection.
        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box.lstBox, new object[] { EventArgs.Empty });
    }

    [Fact]
    public void MisspeltWordShowsRedSuggestions()
    {
        Type("I wnat", 6, ' ');
        Assert.True(box.lstBox.Visible);
        Assert.Equal(Color.Red, box.lstBox.BackColor);
        Assert.Contains("want", Items);
    }

    [Fact]
    public void CorrectWordShowsGreenMeaningsAndSynonyms()
    {
        Type("the", 3, ' ');
        Assert.False(box.lstBox.Visible);
        Type("Good", 4, ' ');
        Assert.True(box.lstBox.Visible);
        Assert.Equal(Color.Green, box.lstBox.BackColor);
        Assert.Equal(new[] { "(adj)", "     bang-up (similar term)" }, Items.Take(2));
        Assert.Equal(new[] { "     bad (antonym)", "(adj)", "     full" }, Items.Skip(33).Take(3));
    }

    [Fact]
    public void ClickingAnEntryReplacesTheWord()
    {
        Type("Good more", 4, ',');
        Choose(1);
        Assert.Equal("bang-up (similar term) more", box.Text);
        // 22 is the length of "bang-up (similar term)", so the caret ends right after the inserted
        // text.
        Assert.Equal(22, box.SelectionStart);
        box.lstBox.Items.Add("  Meaning ");
        Choose(box.lstBox.Items.Count - 1);
        // Choosing the added padded entry and then no entry must leave the text unchanged.
        Choose(-1);
        Assert.Equal("bang-up (similar term) more", box.Text);
    }

    [Fact]
    public void LetterBackspaceNavigationKeyClickOrNoWordHidesTheList()
    {
        Keys[] navigation = { Keys.Tab, Keys.Return, Keys.PageUp, Keys.PageDown, Keys.Home, Keys.Left, Keys.Up, Keys.Right, Keys.Down, Keys.Delete };
        Action[] hiders = { () => box.Press('a'), box.Tap, () => Type("I wnat", 2, '.'), () => Type("I wnat", 6, '\b'), () => Type("I wnat", 4, ' ') };
        foreach (Action hide in hiders.Concat(navigation.Select(k => (Action)(() => box.Down(k)))))
        {
            box.lstBox.Visible = true;
            hide();
            Assert.False(box.lstBox.Visible);
        }
        // End is the one navigation key here that leaves the popup open.
        box.lstBox.Visible = true;
        box.Down(Keys.End);
        Assert.True(box.lstBox.Visible);
    }

    [Fact]
    public void SwitchesTurnTheListsOff()
    {
        box.spellChecker = false;
        Type("I wnat", 6, ' ');
        Assert.False(box.lstBox.Visible);
        box.spellChecker = true;
        box.thesaurus = false;
        Type("good", 4, ' ');
        Assert.False(box.lstBox.Visible);
    }

    [Fact]
    public void GetWordReturnsTheWordAtTheCaret()
    {
        box.Text = "I wnat more";
        box.SelectionStart = 4;
        Assert.Equal("wnat", box.getWord());
        box.SelectionStart = 2;
        Assert.Equal("", box.getWord());
    }

    [Fact]
    public void PopupIsPlacedBesideTheCaretInsideTheControl()
    {
        // Each line is "word" plus a newline, 5 characters, so 5*14+4 ends the fifteenth line and
        // 5*9+4 the tenth.
        box.Text = string.Join("\n", Enumerable.Repeat("word", 15));
        Point pt = Show(4, 3);
        Assert.Equal(pt.Y + box.Font.Height + 3, box.lstBox.Top);
        Assert.Equal(pt.X, box.lstBox.Left);
        Show(4, 40);
        // Forty items are cut down to at most half the control's height.
        Assert.True(box.lstBox.Height <= box.Height / 2);
        pt = Show(5 * 14 + 4, 3);
        Assert.True(box.lstBox.Top > 0 && box.lstBox.Bottom <= pt.Y);
        pt = Show(5 * 9 + 4, 40);
        Assert.True(box.lstBox.Top == 0 && box.lstBox.Bottom <= pt.Y);
        box.Text = "a longer line of words";
        pt = Show(22, 3);
        // On a line this long the popup sits 250 pixels left of the caret.
        Assert.Equal(pt.X - 250, box.lstBox.Left);
    }

    Point Show(int caret, int items)
    {
        box.SelectionStart = caret;
        box.showLstBox(Enumerable.Range(0, items).Select(n => "w" + n).ToList());
        // Returns the position of the character before the caret, the word's last letter.
        return box.GetPositionFromCharIndex(caret - 1);
    }
}
