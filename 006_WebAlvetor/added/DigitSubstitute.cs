internal enum DigitSubstitute
{

}
