internal enum LightingMode
{

}
