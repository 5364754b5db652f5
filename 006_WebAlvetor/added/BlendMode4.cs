internal enum BlendMode4
{
    Normal = 0,
    Inner = 1,
    Multiply = 2,
    OnTop = 3,
    Screen = 4,
}
