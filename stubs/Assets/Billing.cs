// Stand-in for the app store's in-app billing: a purchase comes back unpaid and a restore finds nothing, unless a test sets Billing.testPays.
using System;
using UnityEngine;

namespace StoreBilling
{
	public static class Billing
	{
		// Only a test sets this; it makes purchases come back paid.
		public static bool testPays;

		public static void Purchase(string productId, Action<bool> onResult)
		{
			Debug.Log("Billing: purchase " + productId + (testPays ? " paid" : " not paid"));
			onResult(testPays);
		}

		public static void Restore(Action<bool> onResult)
		{
			Debug.Log("Billing: nothing to restore");
			onResult(false);
		}
	}
}
