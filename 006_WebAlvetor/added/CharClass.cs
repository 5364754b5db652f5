// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
[System.Flags]
internal enum CharClass
{
    EuropeanNumber = 1 << 0,
    RightToLeft = 1 << 1,
    ArabicNumber = 1 << 2,
    LeftToRight = 1 << 3,
    ArabicLetter = 1 << 4,
    CommonSeparator = 1 << 5,
    EuropeanSeparator = 1 << 6,
    EuropeanTerminator = 1 << 7,
    OtherNeutral = 1 << 8,
    LeftToRightIsolate = 1 << 9,
    NonSpacingMark = 1 << 10,
    ParagraphSeparator = 1 << 11,
    PopDirectionalIsolate = 1 << 12,
    SegmentSeparator = 1 << 13,
    BoundaryNeutral = 1 << 14,
    FirstStrongIsolate = 1 << 15,
    LeftToRightEmbedding = 1 << 16,
    LeftToRightOverride = 1 << 17,
    RightToLeftEmbedding = 1 << 18,
    RightToLeftIsolate = 1 << 19,
    RightToLeftOverride = 1 << 20,
    WhiteSpace = 1 << 21,
}
