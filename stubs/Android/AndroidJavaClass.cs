// Stand-in for the Android side of the game: UnityEngine.AndroidJavaClass and the Java helper classes
// of the app's own Android plugin (package = the bundle identifier): AppHelper (device, store page,
// ads, boot time), InAppBillingHelper (Google Play billing, which answers unpaid), AnalyticsHelper,
// KoreanHelper. No device is here: each call prints what the device would do.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEngine
{
	// CallStatic hands the call to the stand-in of the named Java class (its simple name).
	public class AndroidJavaClass
	{
		private readonly Type mClass;

		public AndroidJavaClass(string className)
		{
			string simple = className.Substring(className.LastIndexOf('.') + 1);
			mClass = typeof(AndroidJavaClass).Assembly.GetType("AndroidPlugin." + simple);
			if (mClass == null) { throw new Exception("java.lang.ClassNotFoundException: " + className); }
		}

		public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return (T)Call(methodName, args); }

		private object Call(string methodName, object[] args)
		{
			MethodInfo m = mClass.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
			if (m == null) { throw new Exception("java.lang.NoSuchMethodError: " + mClass.Name + "." + methodName); }
			return m.Invoke(null, args);
		}
	}
}

namespace AndroidPlugin
{
	public static class AppHelper
	{
		private static string sScreenLockMode = "true";

		// The time source of getApplicationBootTime: this machine's clock unless set.
		public static Func<DateTime> Clock = () => DateTime.Now;

		public static int getSoundResume() { return 0; }
		// Whether the store's ad removal has been bought (the plugin remembers it, see InAppBillingHelper).
		public static bool AdsRemoved;

		public static int isAdsRemoved() { return AdsRemoved ? 1 : 0; }
		public static int isDailyPresentEnable() { return 1; }
		public static int hasNewBrarovikRoundTrip() { return 0; }
		public static string getApplicationBootTime() { return Clock().ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture); }
		public static string getScreenLockMode() { return sScreenLockMode; }
		public static void setScreenLockMode(string mode) { sScreenLockMode = mode; Debug.Log("[device] screen lock mode " + mode); }
		public static void goReview() { Debug.Log("[device] store review page opened"); }
		public static void goDeveloperSite() { Debug.Log("[device] developer site opened"); }
		public static void setShopMode(bool flag) { Debug.Log("[device] shop mode " + (flag ? "on" : "off")); }
		public static void enableDisableAds(bool enable) { Debug.Log("[ads] " + (enable ? "shown" : "hidden")); }
		public static void enableDisableAdsTemporary(bool enable) { Debug.Log("[ads] " + (enable ? "shown" : "hidden") + " (temporary)"); }
	}

	// The store. Unpaid unless a test's own call sets Paid: then a purchase is delivered as the store
	// delivers it, by a message to the receiving object with the product id of that index; a paid ad
	// removal (AdsRemovalProduct) is remembered by the plugin, as AppHelper.isAdsRemoved reports.
	public static class InAppBillingHelper
	{
		public static bool Paid;
		public static string[] Products = new string[0];
		public static string AdsRemovalProduct = string.Empty;
		public static string ReceiverObject = string.Empty;
		public static string ReceiverMethod = string.Empty;

		public static void showItemList() { Debug.Log("[store] item list shown"); }

		public static void requestMarket(int index)
		{
			string product = index >= 0 && index < Products.Length ? Products[index] : index.ToString();
			if (!Paid) {
				Debug.Log("[store] purchase of " + product + " answered unpaid");
				return;
			}
			Debug.Log("[store] purchase of " + product + " paid");
			if (product == AdsRemovalProduct) { AppHelper.AdsRemoved = true; }
			GameObject receiver = Engine.SceneObjects.FirstOrDefault(o => o.name == ReceiverObject);
			if (receiver != null) { receiver.SendMessage(ReceiverMethod, product); }
		}
	}

	public static class AnalyticsHelper
	{
		public static void trackPageView(string page) { Debug.Log("[analytics] page view " + page); }
	}

	public static class KoreanHelper
	{
		public static void quit() { Debug.Log("[device] quit"); }
		public static void agecheck() { Debug.Log("[device] age check"); }
	}
}
