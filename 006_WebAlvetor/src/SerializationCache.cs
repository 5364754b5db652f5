/// <summary>
/// Caches per-type serializer descriptors in two lazily created dictionaries, one of ObjectTypeInfo
/// and one of DeserializeTypeInfo, plus the constructor signature (SerializationInfo,
/// StreamingContext). EnsureDescriptors and EnsureEnumDescriptors must run before GetDescriptor and
/// GetEnumDescriptor, which lock on those dictionaries. Enum types get generic enum descriptors
/// built by reflection, and other types get plain ones. CreateFormatter hands this cache to a new
/// BinarySerializer with a cross-process streaming context.
/// </summary>
internal sealed class SerializationCache {
    private System.Collections.Generic.Dictionary<System.Type, BinarySerializer.ObjectTypeInfo> descriptors;
    private System.Collections.Generic.Dictionary<System.Type, BinarySerializer.DeserializeTypeInfo> enumDescriptors;
    private System.Type[] constructorTypes;
    public SerializationCache() {
    }
    /// <summary>
    /// Always builds a new instance, but CompareExchange stores it only while cache is still null.
    /// If another thread got there first, this instance is dropped and the existing cache stays.
    /// </summary>
    public static void EnsureInitialized(ref SerializationCache cache) {
        SerializationCache created = new SerializationCache();
        System.Threading.Thread.MemoryBarrier();
        System.Threading.Interlocked.CompareExchange<SerializationCache>(ref cache, created, null);
    }
    public object GetDescriptors() {
        return descriptors;
    }
    public object GetEnumDescriptors() {
        return enumDescriptors;
    }
    public System.Type[] GetConstructorTypes() {
        // Lazily builds the two-entry signature array. Concurrent first calls may each build one,
        // and whichever is written last remains, with identical contents.
        if (constructorTypes == null) {
            System.Type[] types = new System.Type[]{typeof(System.Runtime.Serialization.SerializationInfo), typeof(System.Runtime.Serialization.StreamingContext)};
            System.Threading.Thread.MemoryBarrier();
            constructorTypes = types;
        }
        return constructorTypes;
    }
    public void EnsureDescriptors() {
        if (descriptors == null) {
            System.Collections.Generic.Dictionary<System.Type, BinarySerializer.ObjectTypeInfo> created = new System.Collections.Generic.Dictionary<System.Type, BinarySerializer.ObjectTypeInfo>();
            System.Threading.Thread.MemoryBarrier();
            descriptors = created;
        }
    }
    public void EnsureEnumDescriptors() {
        if (enumDescriptors == null) {
            System.Collections.Generic.Dictionary<System.Type, BinarySerializer.DeserializeTypeInfo> created = new System.Collections.Generic.Dictionary<System.Type, BinarySerializer.DeserializeTypeInfo>();
            System.Threading.Thread.MemoryBarrier();
            enumDescriptors = created;
        }
    }
    /// <summary>
    /// A null dictionary makes lock throw ArgumentNullException, which is why EnsureDescriptors
    /// must run first. Lookup and insert share one lock, so each type gets one descriptor. An enum
    /// such as DayOfWeek gets EnumWriter&lt;DayOfWeek&gt;.
    /// </summary>
    public BinarySerializer.ObjectTypeInfo GetDescriptor(System.Type type) {
        BinarySerializer.ObjectTypeInfo descriptor;
        lock (descriptors) {
            if (!descriptors.TryGetValue(type, out descriptor)) {
                descriptor = type.IsEnum ? (BinarySerializer.EnumWriterBase)System.Activator.CreateInstance(typeof(BinarySerializer.EnumWriter<>).MakeGenericType(new System.Type[]{type})) : new BinarySerializer.ObjectTypeInfo(type);
                descriptors.Add(type, descriptor);
            }
        }
        return descriptor;
    }
    public BinarySerializer.DeserializeTypeInfo GetEnumDescriptor(System.Type type) {
        BinarySerializer.DeserializeTypeInfo descriptor;
        lock (enumDescriptors) {
            if (!enumDescriptors.TryGetValue(type, out descriptor)) {
                // Mirrors GetDescriptor. Enum readers are closed over both the enum and its
                // underlying type, for example EnumReader<DayOfWeek, int>.
                descriptor = type.IsEnum ? (BinarySerializer.EnumReaderBase)System.Activator.CreateInstance(typeof(BinarySerializer.EnumReader<,>).MakeGenericType(new System.Type[]{type, type.GetEnumUnderlyingType()})) : new BinarySerializer.DeserializeTypeInfo(type);
                enumDescriptors.Add(type, descriptor);
            }
        }
        return descriptor;
    }
    internal BinarySerializer CreateFormatter() {
        return new BinarySerializer(this, System.Runtime.Serialization.StreamingContextStates.CrossProcess);
    }
}
