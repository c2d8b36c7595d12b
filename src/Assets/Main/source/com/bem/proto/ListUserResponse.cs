/*
 * A protobuf-net message that holds only a list of User records.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class ListUserResponse
	{
		[ProtoMember(1)] public List<User> lstUser = new List<User>();
	}
}
