#pragma warning disable SYSLIB0050, SYSLIB0051
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;

internal partial class BinarySerializer
{
	private enum Tag : byte
	{
		Null, Reference, Boolean, Char, SByte, Byte, Int16, UInt16, Int32, UInt32, Int64, UInt64, Single, Double, Decimal,
		DateTime, String, Enum, Type, Method, Delegate, Array, Object, Serializable,
	}

	private const BindingFlags AllMembers = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;

	private readonly SerializationCache cache;
	private readonly StreamingContext context;
	private Stream writeStream;
	private BinaryWriter writer;
	private Stream readStream;
	private BinaryReader reader;
	private readonly List<Type> writtenTypes = new List<Type>();
	private readonly Dictionary<Type, int> writtenTypeIds = new Dictionary<Type, int>();
	private readonly List<Type> readTypes = new List<Type>();
	private int committedWrittenTypes;
	private int committedReadTypes;
	private readonly Dictionary<object, int> writtenObjects = new Dictionary<object, int>(new ReferenceEqualityComparer<object>());
	private readonly List<object> readObjects = new List<object>();
	private readonly List<IDeserializationCallback> callbacks = new List<IDeserializationCallback>();

	public BinarySerializer(SerializationCache cache, StreamingContextStates states)
	{
		this.cache = cache;
		context = new StreamingContext(states);
		cache.EnsureDescriptors();
		cache.EnsureEnumDescriptors();
	}

	public BinaryWriter GetWriter(Stream stream)
	{
		if (writer == null || !ReferenceEquals(writeStream, stream))
		{
			if (writer != null)
				writer.Flush();
			writeStream = stream;
			writer = new BinaryWriter(stream, Encoding.UTF8, true);
		}
		return writer;
	}

	public BinaryReader GetReader(Stream stream)
	{
		if (reader == null || !ReferenceEquals(readStream, stream))
		{
			readStream = stream;
			reader = new BinaryReader(stream, Encoding.UTF8, true);
		}
		return reader;
	}

	public void Serialize(Stream stream, object graph)
	{
		WriteValue(GetWriter(stream), graph);
	}

	public void EndWrite()
	{
		if (writer != null)
			writer.Flush();
	}

	public object Deserialize(Stream stream)
	{
		object graph = ReadValue(GetReader(stream));
		// Deserialization callbacks run once the whole message has been read, as their objects expect.
		IDeserializationCallback[] pending = callbacks.ToArray();
		callbacks.Clear();
		foreach (IDeserializationCallback callback in pending)
			callback.OnDeserialization(this);
		return graph;
	}

	public void Reset()
	{
		writtenObjects.Clear();
		readObjects.Clear();
		callbacks.Clear();
	}

	public void AdvanceGeneration()
	{
		committedWrittenTypes = writtenTypes.Count;
		committedReadTypes = readTypes.Count;
	}

	public void CompactGeneration()
	{
		for (int i = writtenTypes.Count - 1; i >= committedWrittenTypes; i--)
		{
			writtenTypeIds.Remove(writtenTypes[i]);
			writtenTypes.RemoveAt(i);
		}
		readTypes.RemoveRange(committedReadTypes, readTypes.Count - committedReadTypes);
		Reset();
	}

	private void WriteType(BinaryWriter w, Type type)
	{
		int id;
		if (writtenTypeIds.TryGetValue(type, out id))
		{
			w.Write(id);
			return;
		}
		// A new type takes the next number and is followed by its name.
		id = writtenTypes.Count;
		writtenTypes.Add(type);
		writtenTypeIds.Add(type, id);
		w.Write(id);
		w.Write(type.AssemblyQualifiedName);
	}

	private Type ReadType(BinaryReader r)
	{
		int id = r.ReadInt32();
		if (id < readTypes.Count)
			return readTypes[id];
		if (id != readTypes.Count)
			throw new SerializationException("Unknown type number " + id + ".");
		Type type = Type.GetType(r.ReadString(), true);
		readTypes.Add(type);
		return type;
	}

	private void WriteMethod(BinaryWriter w, MethodBase method)
	{
		WriteType(w, method.DeclaringType);
		w.Write(method is ConstructorInfo);
		w.Write(method.Name);
		Type[] arguments = method.IsGenericMethod ? method.GetGenericArguments() : Type.EmptyTypes;
		w.Write(arguments.Length);
		foreach (Type argument in arguments)
			WriteType(w, argument);
		ParameterInfo[] parameters = method.GetParameters();
		w.Write(parameters.Length);
		foreach (ParameterInfo parameter in parameters)
			WriteType(w, parameter.ParameterType);
	}

	private MethodBase ReadMethod(BinaryReader r)
	{
		Type type = ReadType(r);
		bool constructor = r.ReadBoolean();
		string name = r.ReadString();
		Type[] arguments = new Type[r.ReadInt32()];
		for (int i = 0; i < arguments.Length; i++)
			arguments[i] = ReadType(r);
		Type[] parameters = new Type[r.ReadInt32()];
		for (int i = 0; i < parameters.Length; i++)
			parameters[i] = ReadType(r);
		if (constructor)
			return type.GetConstructor(AllMembers, null, parameters, null) ?? throw new SerializationException("Constructor not found on " + type + ".");
		foreach (MethodInfo candidate in type.GetMethods(AllMembers))
		{
			if (candidate.Name != name || candidate.GetGenericArguments().Length != arguments.Length)
				continue;
			MethodInfo method = arguments.Length > 0 ? candidate.MakeGenericMethod(arguments) : candidate;
			if (method.GetParameters().Select(p => p.ParameterType).SequenceEqual(parameters))
				return method;
		}
		throw new SerializationException("Method " + name + " not found on " + type + ".");
	}

	private void WriteValue(BinaryWriter w, object value)
	{
		if (value == null)
		{
			w.Write((byte)Tag.Null);
			return;
		}
		Type type = value.GetType();
		if (type.IsEnum)
		{
			w.Write((byte)Tag.Enum);
			WriteType(w, type);
			((EnumWriterBase)cache.GetDescriptor(type)).Write(w, value);
			return;
		}
		switch (Type.GetTypeCode(type))
		{
		case TypeCode.Boolean: w.Write((byte)Tag.Boolean); w.Write((bool)value); return;
		case TypeCode.Char: w.Write((byte)Tag.Char); w.Write((char)value); return;
		case TypeCode.SByte: w.Write((byte)Tag.SByte); w.Write((sbyte)value); return;
		case TypeCode.Byte: w.Write((byte)Tag.Byte); w.Write((byte)value); return;
		case TypeCode.Int16: w.Write((byte)Tag.Int16); w.Write((short)value); return;
		case TypeCode.UInt16: w.Write((byte)Tag.UInt16); w.Write((ushort)value); return;
		case TypeCode.Int32: w.Write((byte)Tag.Int32); w.Write((int)value); return;
		case TypeCode.UInt32: w.Write((byte)Tag.UInt32); w.Write((uint)value); return;
		case TypeCode.Int64: w.Write((byte)Tag.Int64); w.Write((long)value); return;
		case TypeCode.UInt64: w.Write((byte)Tag.UInt64); w.Write((ulong)value); return;
		case TypeCode.Single: w.Write((byte)Tag.Single); w.Write((float)value); return;
		case TypeCode.Double: w.Write((byte)Tag.Double); w.Write((double)value); return;
		case TypeCode.Decimal: w.Write((byte)Tag.Decimal); w.Write((decimal)value); return;
		case TypeCode.DateTime: w.Write((byte)Tag.DateTime); w.Write(((DateTime)value).ToBinary()); return;
		case TypeCode.String: w.Write((byte)Tag.String); w.Write((string)value); return;
		}
		int id;
		if (writtenObjects.TryGetValue(value, out id))
		{
			w.Write((byte)Tag.Reference);
			w.Write(id);
			return;
		}
		// The object is numbered before its contents are written, so references back to it resolve.
		writtenObjects.Add(value, writtenObjects.Count);
		if (value is Type typeValue)
		{
			w.Write((byte)Tag.Type);
			WriteType(w, typeValue);
		}
		else if (value is Delegate function)
		{
			if (function.GetInvocationList().Length != 1)
				throw new SerializationException("Only single-target delegates can be sent.");
			w.Write((byte)Tag.Delegate);
			WriteType(w, type);
			WriteMethod(w, function.Method);
			WriteValue(w, function.Target);
		}
		else if (value is MethodBase method)
		{
			w.Write((byte)Tag.Method);
			WriteMethod(w, method);
		}
		else if (type.IsArray)
		{
			Array array = (Array)value;
			if (array.Rank != 1 || array.GetLowerBound(0) != 0)
				throw new SerializationException("Only zero-based one-dimensional arrays can be sent.");
			w.Write((byte)Tag.Array);
			WriteType(w, type.GetElementType());
			w.Write(array.Length);
			for (int i = 0; i < array.Length; i++)
				WriteValue(w, array.GetValue(i));
		}
		else if (value is ISerializable serializable)
		{
			SerializationInfo info = new SerializationInfo(type, new FormatterConverter());
			serializable.GetObjectData(info, context);
			w.Write((byte)Tag.Serializable);
			WriteType(w, info.ObjectType);
			w.Write(info.MemberCount);
			foreach (SerializationEntry entry in info)
			{
				w.Write(entry.Name);
				WriteValue(w, entry.Value);
			}
		}
		else
		{
			ObjectTypeInfo descriptor = cache.GetDescriptor(type);
			w.Write((byte)Tag.Object);
			WriteType(w, type);
			foreach (FieldInfo field in descriptor.Fields)
				WriteValue(w, field.GetValue(value));
		}
	}

	private object ReadValue(BinaryReader r)
	{
		Tag tag = (Tag)r.ReadByte();
		switch (tag)
		{
		case Tag.Null: return null;
		case Tag.Reference: return readObjects[r.ReadInt32()];
		case Tag.Boolean: return r.ReadBoolean();
		case Tag.Char: return r.ReadChar();
		case Tag.SByte: return r.ReadSByte();
		case Tag.Byte: return r.ReadByte();
		case Tag.Int16: return r.ReadInt16();
		case Tag.UInt16: return r.ReadUInt16();
		case Tag.Int32: return r.ReadInt32();
		case Tag.UInt32: return r.ReadUInt32();
		case Tag.Int64: return r.ReadInt64();
		case Tag.UInt64: return r.ReadUInt64();
		case Tag.Single: return r.ReadSingle();
		case Tag.Double: return r.ReadDouble();
		case Tag.Decimal: return r.ReadDecimal();
		case Tag.DateTime: return DateTime.FromBinary(r.ReadInt64());
		case Tag.String: return r.ReadString();
		case Tag.Enum: return ((EnumReaderBase)cache.GetEnumDescriptor(ReadType(r))).Read(r);
		}
		// Numbered at the point the writer numbered it, before its contents.
		int id = readObjects.Count;
		readObjects.Add(null);
		object result;
		switch (tag)
		{
		case Tag.Type:
			result = ReadType(r);
			break;
		case Tag.Method:
			result = ReadMethod(r);
			break;
		case Tag.Delegate:
		{
			Type type = ReadType(r);
			MethodInfo method = (MethodInfo)ReadMethod(r);
			object target = ReadValue(r);
			result = method.IsStatic ? Delegate.CreateDelegate(type, method) : Delegate.CreateDelegate(type, target, method);
			break;
		}
		case Tag.Array:
		{
			Type elementType = ReadType(r);
			Array array = Array.CreateInstance(elementType, r.ReadInt32());
			readObjects[id] = array;
			for (int i = 0; i < array.Length; i++)
				array.SetValue(ReadValue(r), i);
			return array;
		}
		case Tag.Serializable:
		{
			Type type = ReadType(r);
			DeserializeTypeInfo descriptor = cache.GetEnumDescriptor(type);
			SerializationInfo info = new SerializationInfo(type, new FormatterConverter());
			int count = r.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				string name = r.ReadString();
				object member = ReadValue(r);
				info.AddValue(name, member, member == null ? typeof(object) : member.GetType());
			}
			ConstructorInfo constructor = descriptor.GetSerializationConstructor(cache)
				?? throw new SerializationException(type + " has no serialization constructor.");
			result = constructor.Invoke(new object[] { info, context });
			break;
		}
		case Tag.Object:
		{
			Type type = ReadType(r);
			DeserializeTypeInfo descriptor = cache.GetEnumDescriptor(type);
			result = RuntimeHelpers.GetUninitializedObject(type);
			readObjects[id] = result;
			foreach (FieldInfo field in descriptor.Fields)
				field.SetValue(result, ReadValue(r));
			break;
		}
		default:
			throw new SerializationException("Unknown value tag " + (int)tag + ".");
		}
		readObjects[id] = result;
		IDeserializationCallback callback = result as IDeserializationCallback;
		if (callback != null)
			callbacks.Add(callback);
		return result;
	}

	/// <summary>
	/// The instance fields a [Serializable] type sends, base types first, without [NonSerialized] ones, in declaration
	/// order, so both ends list them alike.
	/// </summary>
	private static FieldInfo[] GetSerializableFields(Type type)
	{
		if (!type.IsSerializable && !type.IsEnum)
			throw new SerializationException("Type " + type + " is not marked as serializable.");
		List<FieldInfo> fields = new List<FieldInfo>();
		for (Type current = type; current != null && current != typeof(object); current = current.BaseType)
		{
			FieldInfo[] declared = current.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			Array.Sort(declared, (a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
			fields.InsertRange(0, declared.Where(f => !f.IsNotSerialized));
		}
		return fields.ToArray();
	}

	internal class ObjectTypeInfo
	{
		public readonly Type Type;
		private FieldInfo[] fields;

		public ObjectTypeInfo(Type type)
		{
			Type = type;
		}

		public FieldInfo[] Fields
		{
			get { return fields ?? (fields = GetSerializableFields(Type)); }
		}
	}

	internal abstract class EnumWriterBase : ObjectTypeInfo
	{
		protected EnumWriterBase(Type type) : base(type)
		{
		}

		public abstract void Write(BinaryWriter w, object value);
	}

	internal sealed class EnumWriter<T> : EnumWriterBase where T : struct, Enum
	{
		public EnumWriter() : base(typeof(T))
		{
		}

		public override void Write(BinaryWriter w, object value)
		{
			// Enums go as 64-bit values; an unsigned 64-bit enum keeps its full range.
			if (Type.GetTypeCode(typeof(T)) == TypeCode.UInt64)
				w.Write(Convert.ToUInt64(value));
			else
				w.Write(Convert.ToInt64(value));
		}
	}

	internal class DeserializeTypeInfo
	{
		public readonly Type Type;
		private FieldInfo[] fields;

		public DeserializeTypeInfo(Type type)
		{
			Type = type;
		}

		public FieldInfo[] Fields
		{
			get { return fields ?? (fields = GetSerializableFields(Type)); }
		}

		public ConstructorInfo GetSerializationConstructor(SerializationCache cache)
		{
			return Type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, cache.GetConstructorTypes(), null);
		}
	}

	internal abstract class EnumReaderBase : DeserializeTypeInfo
	{
		protected EnumReaderBase(Type type) : base(type)
		{
		}

		public abstract object Read(BinaryReader r);
	}

	internal sealed class EnumReader<T, TUnderlying> : EnumReaderBase where T : struct, Enum where TUnderlying : struct
	{
		public EnumReader() : base(typeof(T))
		{
		}

		public override object Read(BinaryReader r)
		{
			if (typeof(TUnderlying) == typeof(ulong))
				return Enum.ToObject(typeof(T), r.ReadUInt64());
			return Enum.ToObject(typeof(T), r.ReadInt64());
		}
	}
}
