internal enum EmulationSetting
{

}
