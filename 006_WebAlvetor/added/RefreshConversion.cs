// Restored for the build: missing from every copy. An enum: HtmlParameter casts the record's int Priority to it
// and back ("The integer is cast straight to the enum and not range-checked"); the code names no members.
internal enum RefreshConversion
{
}
