internal partial class RuntimeEnvironmentInfo
{
}
