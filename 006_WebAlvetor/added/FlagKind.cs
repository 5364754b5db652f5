[System.Flags]
internal enum FlagKind
{
    BoTextLeft = 1 << 0,
    BoTextRight = 1 << 1,
    Usebox = 1 << 2,
    BoPage = 1 << 3,
    BoTextLeftMax = 1 << 4,
    BoTextRightMax = 1 << 5,
    BoMax = 1 << 6,
    BoMaxH = 1 << 7,
    BoMaxW = 1 << 8,
    BoTextLeftMin = 1 << 9,
    BoTextRightMin = 1 << 10,
}
