[System.Flags]
internal enum RotationFlags
{

}
