// Stand-in for Prime31's Windows Phone Facebook plug-in (FacebookAccess): signs in a test account
// and answers that account's graph.facebook.com/me lookup through the WWW stand-in's handlers.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Prime31.WinPhoneSocialNetworking
{
	public static class FacebookAccess
	{
		public static string applicationId;
		public static string TestUserId = "100000000000001";
		public static string TestAccessToken = "fb-test-token";

		static FacebookAccess()
		{
			lock (WWW.Handlers) WWW.Handlers.Add(url =>
			{
				if (!url.Contains("graph.facebook.com/me"))
					return null;
				string body = url.Contains("access_token=" + TestAccessToken)
					? "{\"id\":\"" + TestUserId + "\"}"
					: "{\"error\":{\"message\":\"Invalid OAuth access token.\"}}";
				return Encoding.UTF8.GetBytes(body);
			});
		}

		public static void login(string redirectUrl, string appId, string[] permissions, Action<string, string> completionHandler)
		{
			completionHandler(TestAccessToken, null);
		}

		// The dialog as the test user confirms it: a feed post gets a post id, a request goes to nobody.
		public static void showDialog(string method, Dictionary<string, object> parameters, Action<string> completionHandler)
		{
			completionHandler(method == "feed" ? "post_id=" + TestUserId + "_1" : "request=1#_=_");
		}
	}
}
