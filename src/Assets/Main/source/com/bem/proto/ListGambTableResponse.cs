/*
 * A protobuf-net message that holds a gameCode string and the GambTable entries listed under it.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class ListGambTableResponse
	{
		[ProtoMember(1)] public string gameCode;
		[ProtoMember(2)] public List<GambTable> lstTable = new List<GambTable>();
	}
}
