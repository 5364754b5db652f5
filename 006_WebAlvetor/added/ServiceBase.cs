using System;
using System.IO;
using WebAlvetor.TaskGarden;
using WebAlvetor.TaskGarden.Core;

internal partial class ServiceBase
{
	protected readonly AssemblyLoaderBase Loader;
	protected readonly BinarySerializer RequestChannel;

	public ServiceBase(AssemblyLoaderBase loader, BinarySerializer serializer)
	{
		Loader = loader;
		RequestChannel = serializer;
	}

	protected void WriteResponse(Stream outputStream, RpcResponse response)
	{
		RequestChannel.Serialize(outputStream, response);
		RequestChannel.EndWrite();
	}

	protected Session HandshakeStart(Stream inputStream, Stream outputStream)
	{
		BinaryReader reader = RequestChannel.GetReader(inputStream);
		int runtimeVersion = reader.ReadInt32();
		string codeBase = reader.ReadString();
		Func<object> factory = RequestChannel.Deserialize(inputStream) as Func<object>;
		InstanceServerInfo info = RequestChannel.Deserialize(inputStream) as InstanceServerInfo;
		if (factory == null || info == null)
		{
			return null;
		}
		WriteResponse(outputStream, RpcResponse.Succeed(null));
		RequestChannel.AdvanceGeneration();
		RequestChannel.Reset();
		return new Session(runtimeVersion, codeBase, factory, info);
	}
}

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>
	/// What the client sent in the handshake: the factory that creates the served instance on the first call, and the
	/// instance's server information (folder or file to delete when the client is done).
	/// </summary>
	internal sealed class Session
	{
		public readonly int RuntimeVersion;
		public readonly string CodeBase;
		public readonly Func<object> Factory;
		public readonly InstanceServerInfo InstanceInfo;

		public Session(int runtimeVersion, string codeBase, Func<object> factory, InstanceServerInfo instanceInfo)
		{
			RuntimeVersion = runtimeVersion;
			CodeBase = codeBase;
			Factory = factory;
			InstanceInfo = instanceInfo;
		}

		public object CreateInstance()
		{
			return Factory();
		}
	}
}
