/*
 * A protobuf-net message of userHa and turn strings plus a list of CommonVectorValue groups.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class PhomListBo
	{
		[ProtoMember(1)] public string userHa;
		[ProtoMember(2)] public string turn;
		[ProtoMember(3)] public List<CommonVectorValue> listPhom = new List<CommonVectorValue>();
	}
}
