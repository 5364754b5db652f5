// ReadOptions.DocumentAdapter implements these interface members under other names: each forwards to
// the one member of the class with the same signature. ReadLength, the interface's last member (after FindKey,
// OpenStream, GetKeyIndex), is the class's last member in the same sequence, AddBookmark, its one unused int().
internal sealed partial class ReadOptions
{
    internal sealed partial class DocumentAdapter
    {
        void global::IFieldValueStore.WriteText(string text, IEngineSettings settings) { LoadFile(text, settings); }
        int global::IFieldValueStore.ReadLength() { return AddBookmark(); }
    }
}
