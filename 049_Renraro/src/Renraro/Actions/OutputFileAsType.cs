/*
 * Three output delivery forms (file path, stream or job log) with values 0 to 2.
 */
namespace Renraro.Actions
{
    public enum OutputFileAsType
    {
        FilePath = 0,
        Stream = 1,
        JobLog = 2
    }
}
