using System;

namespace Pims
{
    /// <summary>
    /// What the client was started with: the start-up parameters /Language=&lt;culture&gt; and /StartMode=&lt;mode&gt;.
    /// </summary>
    public class HostInfo
    {
        public HostInfo(string[] args)
        {
            foreach (string arg in args)
            {
                int split = arg.IndexOf('=');
                if (!arg.StartsWith("/") || split < 0)
                    continue;

                string name = arg.Substring(1, split - 1);
                string value = arg.Substring(split + 1);
                if (name.Equals("Language", StringComparison.OrdinalIgnoreCase))
                    Language = value;
                else if (name.Equals("StartMode", StringComparison.OrdinalIgnoreCase))
                    AppStartMode = (StartMode)Enum.Parse(typeof(StartMode), value, true);
            }
        }

        public string Language { get; }

        public StartMode AppStartMode { get; }
    }
}
