// Restored for the build: SetHeaderReferenced(flag), written from its one caller (ContentsProcessor.ProcessPageObject
// marks a page when StreamInspector.HasHeaderReference finds the header pattern in its content or the forms it uses,
// with ExpandAll on): the mark is kept on this page object; nothing in this generation reads it back.
partial class PageRef
{
    internal bool HeaderReferenced { get; private set; }

    internal void SetHeaderReferenced(bool value) { HeaderReferenced = value; }
}
