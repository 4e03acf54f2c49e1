// Stands in for the VK Standalone SDK's VKSDK with no VK server: Auth signs a local user in (refused for an app id VK can't have), the game is never paid for, other methods fail
using System;
using UnityEngine;

namespace VK.SDK
{
	public class VKSDK : MonoBehaviour
	{
		public delegate void OnVKLog(string text);
		public delegate void OnVKAuthDone(string accessToken, int userId);
		public delegate void OnVKRequestDone(string response);
		public delegate void OnVKRequsetError(BaseErrorModel error);

		public AuthenticationModel authentication = new AuthenticationModel();
		OnVKLog Logger;
		int AppId;

		public void Init(OnVKLog logger, int appId)
		{
			this.Logger = logger;
			this.AppId = appId;
			this.Logger("VKSDK init, app " + appId);
		}

		public void Auth(OnVKAuthDone complete, OnVKRequsetError error)
		{
			if (this.AppId <= 0)
			{
				error(new BaseErrorModel { error_code = 101, error_msg = "Invalid application API ID" });
				return;
			}
			this.authentication = new AuthenticationModel { access_token = Guid.NewGuid().ToString("N"), user_id = 1 };
			this.Logger("VKSDK auth: local user " + this.authentication.user_id);
			complete(this.authentication.access_token, this.authentication.user_id);
		}

		public void Call(string method, WWWForm data, OnVKRequestDone complete = null, OnVKRequsetError error = null)
		{
			this.Logger("VKSDK call: " + method);
			if (method == "downloadedGames.getPaidStatus")
			{
				if (complete != null)
				{
					complete("{\"response\":{\"is_paid\":false}}");
				}
				return;
			}
			if (error != null)
			{
				error(new BaseErrorModel { error_code = 1, error_msg = "No VK server for " + method });
			}
		}
	}
}
