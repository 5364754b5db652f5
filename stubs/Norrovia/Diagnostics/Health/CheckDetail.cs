// Stand-in for the Norrovia host API: one offending row found by a health check.
namespace Norrovia.Diagnostics.Health
{
    public class CheckDetail
    {
        public string Key1 { get; set; }

        public string Key2 { get; set; }

        public string Key3 { get; set; }

        public string ObjectType { get; set; }

        public string Value { get; set; }
    }
}
