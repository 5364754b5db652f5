using System;
using System.Windows.Forms;

namespace IGSettings
{
	static class Program
	{
		/// <summary>
		/// With no arguments, lists the installed COM+ components. Otherwise the command line sets the
		/// run: interactive runs show the dialog, silent runs (/UILevel other than 5) uninstall and/or
		/// install straight away.
		/// </summary>
		[STAThread]
		static int Main(string[] args)
		{
			COMRegistrationForm.Properties properties = COMRegistrationForm.Properties.FromCommandLine(args);
			if (properties == null)
			{
				COMRegistrationForm.ListApps();
				return 0;
			}

			Application.EnableVisualStyles();
			COMRegistrationForm form = new COMRegistrationForm(properties);
			if (properties.Interactive)
			{
				Application.Run(form);
				return 0;
			}

			bool fResult = true;
			if (properties.Uninstall)
			{
				form.Uninstall();
			}
			if (properties.Install)
			{
				fResult = form.Install();
			}
			return fResult ? 0 : 1;
		}
	}
}
