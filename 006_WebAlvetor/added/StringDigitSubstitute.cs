internal enum StringDigitSubstitute
{

}
