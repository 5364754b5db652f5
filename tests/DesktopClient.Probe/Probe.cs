// Test helper: runs Pims.AppClass.Main (010) in this process under Mono and writes each window it opens to
// stdout (message-box text; form class and UI culture), then closes that window.
// Arguments: <user id> <access yes|no> [start-up parameters]. A user id other than "-" begins behind the
// licence check: the probe holds the session the client holds after a successful check (TestSession) for
// that user, so GateManager.CheckPoint(false) finds it open; "-" runs the check. The start-up parameters
// stay on the command line, where the client reads them.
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
        if (args[0] != "-")
        {
            SES.SesInfo.Open(new TestSession(new Renraro.Data.RenraroConnectionStringSettings().ConnectionString, args[1] == "yes"), args[0]);
        }

        var seen = new HashSet<Form>();
        var watcher = new Thread(() =>
        {
            // The reports run with the client's UI culture, not this thread's.
            ExecutionContext.SuppressFlow();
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

        typeof(SES.SesInfo).Assembly.EntryPoint.Invoke(null, null);
        return 0;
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
            Console.WriteLine("Form: " + form.GetType().Name + " " + Thread.CurrentThread.CurrentUICulture.Name);
        }
        Console.Out.Flush();
        form.Close();
    }
}
