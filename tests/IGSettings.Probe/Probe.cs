// Test helper: runs a Windows Forms program (args[0], its arguments after it) in this process under Mono, and
// writes each window it opens to stdout (message-box text; form title and check boxes), then closes that window.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

static class Probe
{
    [STAThread]
    static int Main(string[] args)
    {
        Assembly program = Assembly.LoadFrom(args[0]);
        string[] programArgs = new string[args.Length - 1];
        Array.Copy(args, 1, programArgs, 0, programArgs.Length);

        var seen = new HashSet<Form>();
        var watcher = new Thread(() =>
        {
            while (true)
            {
                Thread.Sleep(300);
                var forms = new List<Form>();
                try { foreach (Form open in Application.OpenForms) forms.Add(open); } catch (InvalidOperationException) { continue; }
                foreach (Form form in forms)
                {
                    if (form != null && form.Visible && seen.Add(form))
                    {
                        form.BeginInvoke(() => Report(form));
                    }
                }
            }
        });
        watcher.IsBackground = true;
        watcher.Start();

        object result = program.EntryPoint.Invoke(null, new object[] { programArgs });
        return result is int ? (int)result : 0;
    }

    static void Report(Form form)
    {
        // Mono's message box keeps its text in this field.
        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
        if (text != null)
        {
            Console.WriteLine("MessageBox: " + text.GetValue(form));
        }
        else
        {
            Console.WriteLine("Form: " + form.Text);
            ReportCheckBoxes(form);
        }
        Console.Out.Flush();
        form.Close();
    }

    static void ReportCheckBoxes(Control parent)
    {
        foreach (Control control in parent.Controls)
        {
            CheckBox box = control as CheckBox;
            if (box != null)
            {
                Console.WriteLine("CheckBox: " + box.Text + " " + box.Checked);
            }
            ReportCheckBoxes(control);
        }
    }
}
