/*
 * A protobuf-net message that carries a single SmsSyntax under tag 1.
 */
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class InitInfoResponse
	{
		[ProtoMember(1)] public SmsSyntax smsRecoverPwd;
	}
}
