/*
 * A protobuf-net message that holds a hostPlayer name and a list of GambPlayerResult rows.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class GambResultResponse
	{
		[ProtoMember(1)] public string hostPlayer;
		[ProtoMember(2)] public List<GambPlayerResult> lstResult = new List<GambPlayerResult>();
	}
}
