// Test helper: opens the image fix tool's window (053) in this process under Mono behind the licence check
// (TestSesInfo on RENRARO_CONN), clicks the buttons named by the arguments in order, answers every dialog
// with Yes and writes its text to stdout ("MessageBox: ..."), then closes the window. The tool writes its
// log to stdout. The single argument "-" runs the tool's Main instead, which makes the licence check.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Renraro.Data;
using Renraro.ImageFixTool;

static class Probe
{
    [STAThread]
    static int Main(string[] args)
    {
        bool runMain = args.Length == 1 && args[0] == "-";
        FixInvalidImagesForm form = null;
        if (!runMain)
        {
            form = new FixInvalidImagesForm(new TestSesInfo(new RenraroConnectionStringSettings().ConnectionString));
            form.Shown += (sender, e) => form.BeginInvoke(() =>
            {
                foreach (string buttonText in args)
                {
                    click(form, buttonText);
                }
                form.Close();
            });
        }

        var seen = new HashSet<Form>();
        var watcher = new Thread(() =>
        {
            while (true)
            {
                Thread.Sleep(200);
                var forms = new List<Form>();
                try { foreach (Form open in Application.OpenForms) forms.Add(open); } catch (InvalidOperationException) { continue; }
                foreach (Form open in forms)
                {
                    if (open != null && open != form && open.Visible && seen.Add(open))
                    {
                        open.BeginInvoke(() => answerYes(open));
                    }
                }
            }
        });
        watcher.IsBackground = true;
        watcher.Start();

        if (runMain)
        {
            return (int)typeof(FixInvalidImagesForm).Assembly.EntryPoint.Invoke(null, null);
        }
        Application.Run(form);
        return 0;
    }

    static void click(Control parent, string text)
    {
        foreach (Control control in parent.Controls)
        {
            if (control is Button button && button.Text == text)
            {
                button.PerformClick();
            }
            click(control, text);
        }
    }

    static void answerYes(Form dialog)
    {
        // Mono's message box keeps its text in this field.
        FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
        Console.WriteLine("MessageBox: " + (text != null ? text.GetValue(dialog) : dialog.Text));
        Console.Out.Flush();
        dialog.DialogResult = DialogResult.Yes;
    }
}
