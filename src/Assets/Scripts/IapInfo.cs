/*
 * Describes one purchasable item: a SKU id, a price string, a description and a long xu amount.
 * The constructor takes money before description.
 */
using UnityEngine;

public class IapInfo
{
	public string skuId;
	public string description;
	public string money;
	public long xu;
	public IapInfo (string skuId, string money, string description,long xu)
	{
		this.skuId = skuId;
		this.description = description;
		this.money = money;	
		this.xu = xu;
	}
	
	
}
