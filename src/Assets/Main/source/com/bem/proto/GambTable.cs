/*
 * A protobuf-net message describing one table: id, player counts, blind, and the int fields
 * isPlaying, isLocked and isQuick.
 */
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class GambTable
	{
		[ProtoMember(1)] public int id;
		[ProtoMember(2)] public int maxPlayer;
		[ProtoMember(3)] public int numPlayer;
		[ProtoMember(4)] public long blind;
		[ProtoMember(5)] public int isPlaying;
		[ProtoMember(6)] public int isLocked;
		[ProtoMember(7)] public int isQuick;
	}
}
