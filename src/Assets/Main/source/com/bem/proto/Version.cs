/*
 * A protobuf-net message of five strings: two version strings, two message strings and wap.
 * LoginResponse nests it at tag 8.
 */
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class Version
	{
		[ProtoMember(1)] public string versionRcmUpdate;
		[ProtoMember(2)] public string versionForceUpdate;
		[ProtoMember(3)] public string msgRcmUpdate;
		[ProtoMember(4)] public string msgForceUpdate;
		[ProtoMember(5)] public string wap;
	}
}
