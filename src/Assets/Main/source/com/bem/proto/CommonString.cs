/*
 * A protobuf-net message that wraps a single string under field tag 1.
 */
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class CommonString
	{
		[ProtoMember(1)] public string value;
	}
}
