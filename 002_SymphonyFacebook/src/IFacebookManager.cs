/*
 * Declares the Facebook operations a platform-specific manager must provide: initialization, login
 * with read or publish permissions, logout, access-token queries, sharing and GET requests, with
 * asynchronous outcomes reported through callbacks.
 */
using System;
using System.Collections.Generic;

namespace Symphony.Facebook
{
   public interface IFacebookManager
    {
		bool IsLoggedIn { get; }
		bool IsInitialized { get; }

        void LogOut();

        List<string> GetCurrentAccessTokenPermissions();

        void Share(string link, string title, string description, string pictureUrl);

       string GetCurrentAccessTokenString();

		void Init(Action onFinish);

		void LogInWithPublishPermissions(List<string> permissions, Action callbackResult, Action<string> facebookErrorCallback);

		void LogInWithReadPermissions(List<string> permissions, Action callbackResult, Action<string> facebookErrorCallback);

		/// <summary>
		/// Success and failure arrive as strings through separate callbacks.
		/// </summary>
		void FacebookGetRequest(string path, Action<string> callbackResult, Action<string> facebookErrorCallback);
    }
}
