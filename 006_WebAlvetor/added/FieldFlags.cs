[System.Flags]
internal enum FieldFlags
{

}
