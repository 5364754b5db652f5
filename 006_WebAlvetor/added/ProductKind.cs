internal enum ProductKind
{
    None = 0,
    Product1 = 1,
    Product2 = 2,
    Product3 = 3,
    Product4 = 4,
    Product5 = 5,
    Product6 = 6,
    Product7 = 7,
    Product8 = 8,
    Product9 = 9,
    Word = Product1,
    Excel = Product2,
    Publisher = Product6,
    Current = 10,
    ImageGlue = 11,
}
