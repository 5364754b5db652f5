// Stand-in for an SMTP server: one mail as received (envelope and raw message).
using System.Collections.Generic;

namespace SmtpStandIn
{
    public class ReceivedMail
    {
        public string From { get; set; }
        public List<string> To { get; } = new List<string>();
        public string Data { get; set; }
    }
}
