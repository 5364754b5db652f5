internal enum CompressionPreference
{

}
