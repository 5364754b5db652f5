internal enum RefreshConversion
{
}
