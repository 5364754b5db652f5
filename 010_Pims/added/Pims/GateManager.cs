extern alias core;
using System;
using core::Pims;
using Renraro.Data;

namespace Pims
{
    /// <summary>
    /// The client's access check: opens the session on the configured database (SesInfoFactory checks
    /// the installed licence) for the signed-in user.
    /// </summary>
    public static class GateManager
    {
        static HostInfo host;

        /// <summary>The start-up parameters of this process.</summary>
        public static HostInfo Host => host ?? (host = new HostInfo(Environment.GetCommandLineArgs()));

        /// <param name="reconnect">Opens a new session even when one is open.</param>
        public static void CheckPoint(bool reconnect)
        {
            if (SES.SesInfo.Current != null && !reconnect)
                return;

            string userId = Environment.UserName;
            SES.SesInfo.Open(SesInfoFactory.CreateSesInfo(new RenraroConnectionStringSettings(), userId), userId);
        }
    }
}
