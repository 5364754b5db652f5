// Restored for the build: missing from every copy. Not an interface: its only uses cast the value to the TextStyle
// enum (SharedResource's pen constructors hand their `joinStyle` on as `(TextStyle)joinStyle` beside
// `(NativeGraphicsUnit)capStyle` of the LineCapStyle enum; ImageGlueNativeCallbacks' GetByteCount/GetRowStride/
// GetChannelCount do `(TextStyle)data`), which only an enum (or number) allows. The code names no members.
internal enum IImageData
{
}
