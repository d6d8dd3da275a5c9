/*
 * Holds Facebook and Twitter event handlers and public Twitter methods for other scripts. None of
 * the handlers or methods does any work, and TwitterIsLogedIn reports no login.
 */
using UnityEngine;
using Prime31;


namespace Prime31
{
	public class SocialManager : MonoBehaviour
	{
		
		
		private bool isLoginRequestSent=false;
		private bool isTwitterLogInRequestSent=false;
		private bool isTweetPopUpShown =false;
		
		
		
		// Use this for initialization
		void Start ()
		{
			
		}
		
		
		// Update is called once per frame
		void Update ()
		{
		
		}
		
		
		void OnEnable()
		{
			
		}
		
		
		void OnDisable()
		{
		}
		
		
		#region FB Social
		void loginSucceeded( string username )
		{
		}
		
		#endregion
		
		
		
		#region Twitter Social
		
		
		void twitterInitializedEvent()
		{
		}
		void loginFailed( string error )
		{
		}
		
		
		void requestDidFailEvent( string error )
		{
		}
		
		
		void requestDidFinishEvent( object result )
		{
		}
		
		
		void tweetSheetCompletedEvent( bool didSucceed )
		{
		}
		
		
		public void TwitterInit()
		{
		}
		
		public void TwitterLogin()
		{
		}
		
		
		public bool TwitterIsLogedIn()
		{
			// Always false, so callers see the user as not logged in to Twitter.
			return false;
		}
		public void TwitterPostStatus(string status)
		{
		}
		#endregion
		
		
	}
}
