// Restored for the build: missing from every copy. An enum: HtmlConverterSettings.DataModule stores it as
// an int in the options bag ((int) value), as it stores LoadMethodType; no member is named by the code.
internal enum ContentSource
{
}
