/*
 * Purchase and restore requests go to whatever handlers are assigned to OnPurchase and OnRestore.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace NorriLix
{
	public class IAP : MonoBehaviour
	{
		public static UnityAction<string, UnityAction<bool, string>> OnPurchase;
		public static UnityAction OnRestore;

		/// <summary>
		/// With no OnPurchase handler assigned, the call is dropped and the callback is never
		/// invoked.
		/// </summary>
		public static void Purchase(string productId, UnityAction<bool, string> callback)
		{
			if (null != OnPurchase) OnPurchase(productId, callback);
		}

		public static void Restore()
		{
			if (null != OnRestore) OnRestore();
		}
	}
}
