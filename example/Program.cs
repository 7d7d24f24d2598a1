/*
 * Runs a 640 by 400 window filled entirely by a single classTextBoxSpellChecker until the window
 * closes.
 */
using System;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main()
    {
        Form form = new Form { Text = "classTextBoxSpellChecker example", Width = 640, Height = 400 };
        form.Controls.Add(new classTextBoxSpellChecker { Dock = DockStyle.Fill });
        Application.Run(form);
    }
}
