/*
 * A protobuf-net message for one Message record: an int id, the sender, title, message and date
 * strings, and an int status.
 */
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class Message
	{
		[ProtoMember(1)] public int id;
		[ProtoMember(2)] public string sender;
		[ProtoMember(3)] public string title;
		[ProtoMember(4)] public string message;
		[ProtoMember(5)] public string date;
		[ProtoMember(6)] public int status;
	}
}
