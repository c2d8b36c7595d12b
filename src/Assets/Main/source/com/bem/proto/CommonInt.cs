/*
 * A protobuf-net message that wraps one 64-bit value under field tag 1.
 */
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class CommonInt
	{
		[ProtoMember(1)] public long value;
	}
}
