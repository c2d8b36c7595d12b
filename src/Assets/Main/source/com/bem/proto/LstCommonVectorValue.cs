/*
 * A protobuf-net message that wraps a list of CommonVectorValue entries under tag 1.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class LstCommonVectorValue
	{
		[ProtoMember(1)] public List<CommonVectorValue> lstCommonVector = new List<CommonVectorValue>();
	}
}
