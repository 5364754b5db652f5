internal enum PngFiltersOption
{

}
