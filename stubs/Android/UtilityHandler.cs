// Stand-in for the game maker's native plug-in com.outsource.alerthandler.UtilityHandler (its
// source is not to be had): a working replacement of the members the game calls. Opening a URL,
// toasts and the feedback e-mail are printed; the network check and the XML fetch go to the
// HTTP proxy named by the http_proxy setting (default http://127.0.0.1:8080).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;
using android.app;

namespace com.outsource.alerthandler
{
	public class UtilityHandler
	{
		static Activity instance;
		// Tags and texts of the last parsed XML's leaf elements; shared, as the game makes a new
		// handler per call.
		static string[] tags, values;

		public static void SetInstance(Activity activity) { instance = activity; }

		// A text with a scheme opens as it is; a bare package name opens its store page.
		public void OpenUrl(Activity activity, string text)
		{
			string url = Regex.IsMatch(text, "^[A-Za-z][A-Za-z0-9+.-]*:") ? text : "market://details?id=" + text.Trim();
			EngineHost.Print("open URL: " + url);
		}

		public void ShowMsg(Activity activity, string msg) { EngineHost.Print("toast: " + msg); }

		public void ShowMsg(Activity activity, string msg, int seconds) { EngineHost.Print("toast: " + msg + " (" + seconds + " s)"); }

		public void ShowMsgInLoop(Activity activity, string msg) { EngineHost.Print("toast: " + msg); }

		public static void sendEmail(Activity activity)
		{
			activity ??= instance;
			EngineHost.Print("e-mail: feedback for " + activity.Label + " (" + activity.PackageName + ")");
		}

		// The network counts as reachable when the proxy accepts a TCP connection within a second.
		public bool IsConnected(Activity activity)
		{
			string proxy = EngineHost.Proxy;
			if (!proxy.Contains("://")) proxy = "http://" + proxy;
			try
			{
				var uri = new Uri(proxy);
				using (var client = new TcpClient())
					return client.ConnectAsync(uri.Host, uri.Port).Wait(1000) && client.Connected;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public void FetchXmlAndParse(string url, Activity activity, AndroidJavaProxy callback, bool flag)
		{
			bool parsed = false;
			try
			{
				var www = new WWW(url);
				EngineHost.WaitForDownloads();
				if (www.isDone && www.error == null)
				{
					var doc = new XmlDocument();
					doc.Load(new MemoryStream(www.bytes));
					var leafTags = new List<string>();
					var leafValues = new List<string>();
					foreach (XmlElement e in doc.GetElementsByTagName("*"))
					{
						if (e.SelectSingleNode("*") != null) continue;
						leafTags.Add(e.Name);
						leafValues.Add(e.InnerText.Trim());
					}
					tags = leafTags.ToArray();
					values = leafValues.ToArray();
					parsed = true;
				}
			}
			catch (Exception)
			{
			}
			callback.Invoke(parsed ? "completed" : "failedToLoad", new object[0]);
		}

		public string[] getTagArray() { return tags; }

		public string[] getValueArray() { return values; }
	}
}
