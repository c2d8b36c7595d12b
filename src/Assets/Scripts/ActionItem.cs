/*
 * Data holder for one selectable action: an id, a display name, an optional tag object and several
 * flags. The constructor overloads each fill a subset of these and leave the rest at the field
 * defaults.
 */
using UnityEngine;

public class ActionItem  {
	public int actionId = -1;
	public string actionName =string.Empty;
	public object mTag;
	public bool isCheckedButton = false;
	public bool isSettingInGame =false;
	public bool isSortInGame =false;
	public bool isNone=false;
	public ActionItem ()
	{
	
	}
	
	/// <summary>
	/// Passing null selects the object-tag overload, because null cannot convert to bool, so the
	/// tag stays null and every flag stays false.
	/// </summary>
	public ActionItem (int actionId, string actionName) : this(actionId, actionName	, null)
	{
	
	}
	
	/// <summary>
	/// Chains to the five-argument overload with a null tag, so isSortInGame stays false.
	/// </summary>
	public ActionItem (int actionId, string actionName, bool isSettingInGame, bool isCheck) : this(actionId, actionName	, null, isSettingInGame, isCheck)
	{
		
	}
	
	public ActionItem (int actionId, string actionName, bool isCheck)
	{
		this.actionId = actionId;
		this.actionName = actionName;
		this.isCheckedButton = isCheck;
		mTag = null;
	}
	
	/// <summary>
	/// isCheckedButton is not set here and keeps its false default.
	/// </summary>
	public ActionItem (int actionId, string actionName, object tag)
	{
		this.actionId = actionId;
		this.actionName = actionName;
		mTag = tag;
	}
	
	public ActionItem (int actionId, string actionName, object tag, bool isSettingInGame , bool isCheck)
	{
		this.actionId = actionId;
		this.actionName = actionName;
		mTag = tag;
		this.isSettingInGame = isSettingInGame;
		this.isCheckedButton = isCheck;
	}
	public ActionItem (int actionId, string actionName, object tag, bool isSettingInGame , bool isCheck, bool isSort)
	{
		this.actionId = actionId;
		this.actionName = actionName;
		mTag = tag;
		this.isSettingInGame = isSettingInGame;
		this.isCheckedButton = isCheck;
		this.isSortInGame = isSort;
	}
}
