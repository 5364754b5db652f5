/*
 * Holds lazily created lookup tables for serialization: one dictionary maps types to class data,
 * another maps types to type writers, and a fixed array holds two types. Each table is built on
 * first use and published after a memory barrier, so a thread that sees the reference also sees
 * the finished object. The lookups lock on the dictionaries themselves, so EnsureClassCache and
 * EnsureEnumCache must run before GetClassData and GetEnumData, because locking a null reference
 * throws. CreateContext hands the cache to a cross-process RpcChannel.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading;

internal sealed class SerializationCache {
    public SerializationCache() {
    }


    Dictionary<Type, RpcChannel.ClassData> classCache;
    Dictionary<Type, RpcChannel.TypeWriter> enumCache;
    Type[] serializationTypes;
    /// <summary>
    /// Every call builds a new cache, but CompareExchange installs it only while the slot is still
    /// null, so concurrent callers all share the first one stored.
    /// </summary>
    public static void EnsureInstance(ref SerializationCache instance) {
        SerializationCache created;
        created = new SerializationCache();
        Thread.MemoryBarrier();
        Interlocked.CompareExchange(ref instance, created, null); }


    public object GetClassCache() {
        return classCache; }


    public object GetEnumCache() {
        return enumCache; }


    public Type[] GetSerializationTypes() {
        // Two threads may each build the array; both copies hold the same two types, so either one
        // serves.
        if (serializationTypes == null) {
            Type[] types;
            types = new Type[]{typeof(SerializationInfo), typeof(StreamingContext)};
            Thread.MemoryBarrier();
            serializationTypes = types; }

        return serializationTypes; }


    public void EnsureClassCache() {
        if (classCache == null) {
            Dictionary<Type, RpcChannel.ClassData> cache;
            cache = new Dictionary<Type, RpcChannel.ClassData>();
            Thread.MemoryBarrier();
            classCache = cache; } }


    public void EnsureEnumCache() {
        if (enumCache == null) {
            Dictionary<Type, RpcChannel.TypeWriter> cache;
            cache = new Dictionary<Type, RpcChannel.TypeWriter>();
            Thread.MemoryBarrier();
            enumCache = cache; } }


    /// <summary>
    /// Dictionary access is locked on the cache, so concurrent first lookups of the same type do not
    /// race on Add.
    /// </summary>
    public RpcChannel.ClassData GetClassData(Type type) {
        RpcChannel.ClassData data;
        lock (classCache) {
            if (!classCache.TryGetValue(type, out data)) {
                // Enum types get TypedEnumClassData closed over the enum, and other types get
                // plain ClassData.
                data = type.IsEnum ? (RpcChannel.ClassData) Activator.CreateInstance(typeof(RpcChannel.TypedEnumClassData<>).MakeGenericType(type)): new RpcChannel.ClassData(type);
                classCache.Add(type, data); } }

        return data; }


    public RpcChannel.TypeWriter GetEnumData(Type type) {
        RpcChannel.TypeWriter data;
        lock (enumCache) {
            if (!enumCache.TryGetValue(type, out data)) {
                // For an enum E backed by int, this builds TypedEnumWriter<E, int>; non-enum types
                // get a plain TypeWriter.
                data = type.IsEnum ? (RpcChannel.EnumTypeWriter) Activator.CreateInstance(typeof(RpcChannel.TypedEnumWriter<,>).MakeGenericType(type, type.GetEnumUnderlyingType())): new RpcChannel.TypeWriter(type);
                enumCache.Add(type, data); } }

        return data; }


    internal RpcChannel CreateContext() {
        return new RpcChannel(this, StreamingContextStates.CrossProcess); } }
