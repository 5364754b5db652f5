// Restored for the build: the digit substitution RenderState (the string format record) keeps beside its language
// (SetPage(language, region)); ImageGlue8/9 StringFormat.SetDigitSubstitution store the public digit-substitution
// enum in it by a cast (`(PageRegion)substitute`), so it is an enum holding that value. No member is named by the code.
internal enum PageRegion
{
}
