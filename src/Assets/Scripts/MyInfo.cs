	/*
	 * Holds the local user's profile, login and balance data. It keeps two separate balances, and
	 * the current game code decides which one is read or written.
	 */
	using UnityEngine;

	public class MyInfo
	{
		public int tmpGender = 0;
		public int gender = 0;
		public int vipLevel=0;
		public int level=0;
		public string tmpScreename =string.Empty;
		public string username = string.Empty;
		public string accessToken =string.Empty;
		public string password = string.Empty;
		/// <summary>
		/// Both balances start at 1 rather than 0.
		/// </summary>
		public long balance = 1L;
		public long balanceVip = 1L;
		public string screenname = string.Empty;
		public string imageAvatarName = string.Empty;
		public string experience = string.Empty;
		public string userSessionId = string.Empty;
		public string currentGameCode = string.Empty;
		public string deviceId = string.Empty;
		public int mLastLoginType = -1; 
		
	
	/// <summary>
	/// Returns balanceVip when currentGameCode contains "vip", otherwise balance; a null code also
	/// reads balance. For example, the code "abc_vip" reads balanceVip.
	/// </summary>
	public long GetBalance(){
		if(currentGameCode==null){
			return balance;
		}else{
			
			if(currentGameCode.Contains("vip")){
				return balanceVip;
			}else{
				return balance;
			}
		}
	}
	
	/// <summary>
	/// Uses the same choice as GetBalance, so a value written here is read back only while
	/// currentGameCode stays on the same side of the vip test.
	/// </summary>
	public void SetBalance(long banlance){
		if(currentGameCode==null){
			balance = banlance;
		}else{
			if(currentGameCode.Contains("vip")){
				balanceVip = banlance;
			}else{
				balance = banlance;
			}
		}
	}
}
