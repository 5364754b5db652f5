/*
 * Starts the desktop application. It makes session end exit the process, routes unhandled
 * UI-thread exceptions to Application_ThreadException, activates DevExpress localization and runs
 * a GateManager checkpoint. It then sets the UI culture from the start-up language, or else from
 * the user's stored interface language. It picks the start form from access and start mode,
 * falling back to a drop form, and runs the message loop. Exceptions other than PSilentException
 * are shown through Do.ShowException and flagged as user errors when they are PUserException.
 */
using System;
using System.Windows.Forms;
using Renraro;
using Renraro.Logging;
using Microsoft.Win32;
using Renraro.ThreadHelper;
using System.Globalization;
using System.Threading;
using DevExpress.XtraEditors.Controls;
using SES;

namespace Pims
{
    public class AppClass
    {

        [STAThread]
        static void Main()
        {
            //do not let a client hide the process, as this results in left-over processes after a shutdown
            Microsoft.Win32.SystemEvents.SessionEnding += (sender, args) => Environment.Exit(0);

            ThreadHelper.Init();
            

            Application.EnableVisualStyles();
            // The handler is registered before any form exists, so exceptions raised on the UI
            // thread during Application.Run reach Application_ThreadException.
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            DevExpress.XtraEditors.Controls.Localizer.Active = new LocalizerDevExpress();
            try
            {
                GateManager.CheckPoint(false);
                Form form = null;

                var lang = GateManager.Host.Language;
                if (!String.IsNullOrEmpty(lang))
                {
                    try
                    {
                        CultureInfo ci = new CultureInfo(lang);
                        Thread.CurrentThread.CurrentUICulture = ci;
                    }
                    catch
                    {
                        // A culture name that CultureInfo rejects becomes a PUserException, which
                        // the outer catch shows as a user error.
                        throw new PUserException("Unknown language '" + lang + "' specified as start-up parameter");
                    }

                }
                else
                {
                    if (SesInfo.CommonUserInfo.InterfaceLanguage.Culture != "zh-hans") //.NET Framework is not supporting the zh-hans culture name
                    {
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(SesInfo.CommonUserInfo.InterfaceLanguage.Culture);
                    }
                }

                if (form == null)
                {
                    if (SesInfo.HasAccess)
                    {
                        if (GateManager.Host.AppStartMode == StartMode.PLMMode)
                        {
                            form = new Pims.Controls.HostButtonBL().ShowSpecialStartupForm();
                        }
                        else
                        {
                            form = new MainAppRibbonForm();
                        }
                    }

                    // This is reached when the user has no access, or when the PLM-mode call
                    // returned no form; the drop form then becomes the form that runs.
                    if (form == null)
                    {
                        form = new Pims.Controls.HostButtonBL().ShowDropForm();
                    }

                }
                
                Application.Run(form);
            }
            catch (Exception ex)
            {
                if (!(ex is PSilentException))
                {
                    Do.ShowException(ex, ex is PUserException, true);
                }
            }
        }

        static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            if (!(e.Exception is PSilentException))
            {
                // A NullReferenceException whose Source begins with "DevExpress.Dashboard" is not
                // shown; every other non-silent exception is.
                if (!(e.Exception is NullReferenceException) || !(e.Exception.Source.StartsWith("DevExpress.Dashboard")))
                    Do.ShowException(e.Exception, e.Exception is PUserException, true);

            }
        }

        /// <summary>
        /// Builds an AppDialog in its default context.
        /// </summary>
        static Form getDevelopmentForm()
        {
            return new AppDialog(AppDialog.ContextType.Default);
        }

    }
}
