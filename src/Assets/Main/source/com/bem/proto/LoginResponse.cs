/*
 * A protobuf-net message that nests a User and a Version, along with flags, ints, an SmsSyntax
 * list and lstDisableGame names.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class LoginResponse
	{
		[ProtoMember(1)] public User user;
		[ProtoMember(2)] public bool hasKM;
		[ProtoMember(3)] public int payment;
		[ProtoMember(4)] public List<SmsSyntax> smsNap = new List<SmsSyntax>();
		[ProtoMember(5)] public bool genSeed;
		[ProtoMember(6)] public int seedCode;
		[ProtoMember(7)] public List<string> lstDisableGame = new List<string>();
		/// <summary>
		/// Without a using System directive, this Version resolves to bem.proto.Version.
		/// </summary>
		[ProtoMember(8)] public Version version;
	}
}
