/*
 * A protobuf-net message of three strings: serviceNumber, serviceCode and tag.
 */
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class SmsSyntax
	{
		[ProtoMember(1)] public string serviceNumber;
		[ProtoMember(2)] public string serviceCode;
		[ProtoMember(3)] public string tag;
	}
}
