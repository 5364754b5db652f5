partial class PageRef
{
    internal NativeThingHandle Processor { get { return Handle; } }
    internal NativeThingHandle Engine { get { return Handle; } }
}
