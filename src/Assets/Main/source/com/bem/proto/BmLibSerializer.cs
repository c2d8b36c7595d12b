using System;
using System.IO;
using ProtoBuf.Meta;

// The protocol serializer: reads and writes the bem.proto messages with protobuf-net.
public class BmLibSerializer
{
	public void Serialize(Stream dest, object obj)
	{
		RuntimeTypeModel.Default.Serialize(dest, obj);
	}

	public object Deserialize(Stream source, object value, Type type)
	{
		return RuntimeTypeModel.Default.Deserialize(source, value, type);
	}
}
