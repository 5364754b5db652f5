internal partial class OutputFormat
{
}
