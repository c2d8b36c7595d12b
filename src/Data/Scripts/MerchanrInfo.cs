/*
 * Holds one contact record: id, username, screen name, address, mobile, facebook and email fields,
 * all unset at first.
 */
using UnityEngine;

public class MerchanrInfo
{
	public int id;
	public string username;
	public string screenname;
	public string address;
	public string mobile;
	public string facebook;
	public string email;
	
	public MerchanrInfo()
	{
	
	}
}
