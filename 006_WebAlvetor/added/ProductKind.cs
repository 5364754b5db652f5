// Restored for the build: the enum is missing from every copy; its members are the names the code uses. The kinds are
// small sequential numbers, not flags: OfficeInstallLocator caches one record per kind in a 13-slot array indexed by
// (int)kind, and ProductVersion asks for (ProductKind)2. GetProductName knows file and registry names only for
// Product1..Product9, so the launched products must be among them (else GetInstallInfo answers null for them).
// Judgement (ig-igsweep2-log step 9): Word = Product1, Excel = Product2 (the info record's primary and secondary
// executables are Product1's and Product2's file names, in the order the products are listed); Publisher = Product6
// (the one product ParseProduct knows a single document name for; its executable is the record's quaternary one).
// Current and ImageGlue (version lookups of two products) are not shown: distinct values no product name answers.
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
