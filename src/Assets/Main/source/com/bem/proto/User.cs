/*
 * A protobuf-net user record reused by LoginResponse, ListUserResponse and GameTopUser. It holds
 * identity and avatar strings, two long balances, int counters and location fields, and a list of
 * ExperienceInfo. Tags 1 to 23 are the wire numbers and must match the server's.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class User
	{
		[ProtoMember(1)] public string username;
		[ProtoMember(2)] public string screenName;
		[ProtoMember(3)] public string name;
		[ProtoMember(4)] public long balance;
		[ProtoMember(5)] public long balancevip;
		[ProtoMember(6)] public int gender;
		[ProtoMember(7)] public string imgAvatar;
		[ProtoMember(8)] public string session;
		[ProtoMember(9)] public int god;
		[ProtoMember(10)] public int level;
		[ProtoMember(11)] public string experience;
		[ProtoMember(12)] public string userStatus;
		[ProtoMember(13)] public string guildName;
		[ProtoMember(14)] public string addtionInfor;
		[ProtoMember(15)] public int online;
		[ProtoMember(16)] public string gameName;
		[ProtoMember(17)] public int roomId;
		[ProtoMember(18)] public int tableId;
		[ProtoMember(19)] public int quiter;
		[ProtoMember(20)] public int star;
		[ProtoMember(21)] public int winMatch;
		[ProtoMember(22)] public int looseMatch;
		/// <summary>
		/// Starts empty, so a user sent without experience entries still has a list to iterate.
		/// </summary>
		[ProtoMember(23)] public List<ExperienceInfo> exp = new List<ExperienceInfo>();
	}
}
