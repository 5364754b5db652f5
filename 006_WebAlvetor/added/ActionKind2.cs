internal enum ActionKind2
{
    Group = 0,
    Offset = 1,
    Always = 2,
    CodedAction = 3,
    Extent = 4,
    Integer = 5,
    Interrupt = 6,
    Label = 7,
    Mask = 8,
    Named = 9,
    Never = 10,
    RealList = 11,
    Scale = 12,
    Scaled = 13,
    Widget = 14,
}
