/*
 * A protobuf-net message that holds a gameName and a list of User records.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class GameTopUser
	{
		[ProtoMember(1)] public string gameName;
		[ProtoMember(2)] public List<User> lstUser = new List<User>();
	}
}
