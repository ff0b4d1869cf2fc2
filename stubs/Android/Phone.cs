// Stand-in for the phone's Java classes the game reaches through the engine's Android bridge:
// the engine's activity holder, the activity (and its phone service), PackageManager, Intent and TelephonyManager.
// Each C# class carries its Java full name; the host sets the package name, label and country.
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static android.app.Activity currentActivity = new android.app.Activity();
	}
}

namespace android.app
{
	public class Activity
	{
		// Host settings: the game's package name and its label on the phone.
		public string PackageName = "com.example.pickapencil";
		public string Label = "Pick A Pencil";
		android.content.pm.PackageManager packageManager;
		android.telephony.TelephonyManager telephonyManager;

		public string getPackageName() { return PackageName; }

		public android.content.pm.PackageManager getPackageManager()
		{
			return packageManager ??= new android.content.pm.PackageManager(this);
		}

		// The phone's services by name: only "phone" (TELEPHONY_SERVICE) is here.
		public object getSystemService(string name)
		{
			return name == "phone" ? telephonyManager ??= new android.telephony.TelephonyManager() : null;
		}

		public void startActivity(android.content.Intent intent) { EngineHost.Print("intent: " + intent); }

		public void runOnUiThread(AndroidJavaRunnable runnable) { runnable(); }
	}
}

namespace android.content
{
	public class Intent
	{
		public const string ACTION_SEND = "android.intent.action.SEND";
		public const string EXTRA_TITLE = "android.intent.extra.TITLE";
		public const string EXTRA_SUBJECT = "android.intent.extra.SUBJECT";
		public const string EXTRA_TEXT = "android.intent.extra.TEXT";

		string action, type;
		readonly List<KeyValuePair<string, string>> extras = new List<KeyValuePair<string, string>>();

		public Intent setAction(string action) { this.action = action; return this; }

		public Intent setType(string type) { this.type = type; return this; }

		public Intent putExtra(string name, string value)
		{
			extras.RemoveAll(e => e.Key == name);
			extras.Add(new KeyValuePair<string, string>(name, value));
			return this;
		}

		public override string ToString()
		{
			string s = action + " type=" + type;
			foreach (var e in extras) s += " " + e.Key + "=\"" + e.Value + "\"";
			return s;
		}
	}
}

namespace android.content.pm
{
	public class PackageManager
	{
		public const int GET_ACTIVITIES = 1;
		public const int GET_META_DATA = 128;

		// Packages installed besides the game's own; only the host (a test) adds any.
		static readonly HashSet<string> installed = new HashSet<string>();
		readonly android.app.Activity activity;

		public PackageManager(android.app.Activity activity) { this.activity = activity; }

		public static void Install(string packageName) { installed.Add(packageName); }

		public static void Uninstall(string packageName) { installed.Remove(packageName); }

		public PackageInfo getPackageInfo(string packageName, int flags)
		{
			if (packageName != activity.PackageName && !installed.Contains(packageName))
				throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + packageName);
			var info = new ApplicationInfo { packageName = packageName };
			info.label = packageName == activity.PackageName ? activity.Label : packageName;
			return new PackageInfo { packageName = packageName, applicationInfo = info };
		}

		public java.lang.CharSequence getApplicationLabel(ApplicationInfo info) { return new java.lang.CharSequence(info.label); }
	}

	public class PackageInfo
	{
		public string packageName;
		public ApplicationInfo applicationInfo;
	}

	public class ApplicationInfo
	{
		public string packageName;
		internal string label;
	}
}

namespace java.lang
{
	// The label as Java returns it: a CharSequence, read with toString().
	public class CharSequence
	{
		readonly string text;
		public CharSequence(string text) { this.text = text; }
		public string toString() { return text; }
		public override string ToString() { return text; }
	}
}

namespace android.telephony
{
	public class TelephonyManager
	{
		// Host setting: the country of the mobile network.
		public static string NetworkCountryIso = "in";

		// As on the phone, the game can't make one: it asks the activity's getSystemService("phone").
		internal TelephonyManager() { }

		public string getNetworkCountryIso() { return NetworkCountryIso; }
	}
}
