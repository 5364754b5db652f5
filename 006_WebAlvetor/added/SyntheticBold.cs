// Restored for the build: the enum is missing from every copy; its members are the names the code uses
// (Doc's defaults name it TextStyle3.yo, the type of SyntheticBoldMethod, with the member YLine).
internal enum SyntheticBold
{
    Outline = 0,
    YLine,
}
