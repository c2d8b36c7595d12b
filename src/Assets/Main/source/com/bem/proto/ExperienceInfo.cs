/*
 * A protobuf-net message of a gameTitle string and three ints: level, winMatch and looseMatch.
 * User.exp holds a list of these.
 */
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class ExperienceInfo
	{
		[ProtoMember(1)] public string gameTitle;
		[ProtoMember(2)] public int level;
		[ProtoMember(3)] public int winMatch;
		[ProtoMember(4)] public int looseMatch;
	}
}
