/*
 * Implements IFacebookManager with members that do no work: constructor arguments are discarded,
 * queries return null or fixed values, and actions return without invoking any supplied callback.
 * IsInitialized reports true while IsLoggedIn reports false, so callers see a manager that is
 * ready but signed out.
 */
using System;
using System.Collections.Generic;

namespace Symphony.Facebook
{
    public class FacebookManagerWindows : IFacebookManager
    {
		public FacebookManagerWindows(string fbAppId, string winAppId)
		{
		}

        #region IFacebookManager implementation

        public List<string> GetCurrentAccessTokenPermissions()
        {
			// Callers get null rather than an empty list, so they must check for null before
			// iterating.
			return null;
        }

        public void Share(string link, string title, string description, string pictureUrl)
        {
        }

        #endregion

        #region IFacebookManager implementation 

        public string GetCurrentAccessTokenString()
        {
			return null;
        }

        /// <summary>
        /// Neither callbackResult nor facebookErrorCallback is invoked, so a caller waiting on
        /// either one gets no response.
        /// </summary>
        public void FacebookGetRequest(string path, Action<string> callbackResult, Action<string> facebookErrorCallback)
        {
        }

        #endregion

        #region IFacebookManager implementation 

        public bool IsLoggedIn
        {
			get
			{
				return false;
			}
        }

        #endregion
        
        #region IFacebookManager implementation 

        public void LogInWithReadPermissions(List<string> permissions, Action callbackResult, Action<string> facebookErrorCallback)
        {
        }

        #endregion

        #region IFacebookManager implementation

        public void LogInWithPublishPermissions(List<string> permissions, Action callbackResult, Action<string> facebookErrorCallback)
        {
        }
        #endregion

        #region IFacebookManager implementation

		public bool IsInitialized
		{
			get
			{
				return true;
			}
		}


		public void LogOut()
		{

		}

		/// <summary>
		/// onFinish is never called, even though IsInitialized already returns true.
		/// </summary>
		public void Init(Action onFinish)
		{

		}
        #endregion
    }
}
