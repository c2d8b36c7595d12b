/// <summary>
/// Pairs an integer serviceId with a byte array body; the one-argument constructor leaves body
/// null.
/// </summary>
public class K2Packet
{
	public int serviceId;

	public byte[] body;

	public K2Packet(int serviceId)
	{
		this.serviceId = serviceId;
		this.body = null;
	}

	public K2Packet(int serviceId, byte[] body)
	{
		this.serviceId = serviceId;
		this.body = body;
	}
}
