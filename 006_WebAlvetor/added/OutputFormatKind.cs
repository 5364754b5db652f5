internal enum OutputFormatKind
{

}
