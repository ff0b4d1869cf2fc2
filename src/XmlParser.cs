/*
 * Bridges to an Android plugin that downloads and parses an XML feed, then returns the results as
 * two ArrayLists through C# events. GetInstance builds the single instance and registers the
 * current activity with the plugin, and startParsing begins a fetch. The plugin later calls the
 * proxy: on success it reads parallel tag and value arrays and raises mParsingEvent, and on
 * failure it raises mParsingFailed.
 */
using System;
using System.Collections;

using UnityEngine;

public class XmlParser : MonoBehaviour
{
		public static AndroidJavaClass jc;
		private static AndroidJavaObject jo;
		
		public static XmlParser mInstance = null;

		public XmlParser ()
		{

		}
	
		/**
		 *  Delegate and event added to support extendable callback..
		 * **/
		public delegate void XmlParsingComlete (ArrayList aTagARray, ArrayList aElementArray);

		public delegate void XmlParsingFailed ();

		public event XmlParsingComlete mParsingEvent;

		public event XmlParsingFailed mParsingFailed;

		/// <summary>
		/// A null Java array shows up as a zero raw pointer and yields an empty list. The Java
		/// wrappers are disposed afterwards to release their JNI references.
		/// </summary>
		private ArrayList GetTagArray ()
		{
				ArrayList tagList = new ArrayList ();
		
				AndroidJavaClass pluginClass = new AndroidJavaClass ("com.outsource.alerthandler.UtilityHandler");

				AndroidJavaObject pluginInstance = new AndroidJavaObject ("com.outsource.alerthandler.UtilityHandler");
		
				AndroidJavaObject strArray = pluginInstance.Call<AndroidJavaObject> ("getTagArray");
		
				if (strArray.GetRawObject ().ToInt32 () != 0) {	
						string[] str = AndroidJNIHelper.ConvertFromJNIArray<string[]> (strArray.GetRawObject ());
			
						foreach (string url in str) {
								tagList.Add (url);
						}

				}
				
				strArray.Dispose ();
				pluginClass.Dispose ();
				pluginInstance.Dispose ();
		
				return tagList;
		}
	
		/// <summary>
		/// Same pattern as GetTagArray for getValueArray. The consumer reads each value at its
		/// tag's index, so both lists need matching order and length.
		/// </summary>
		private ArrayList GetValueArray ()
		{
				ArrayList valueList = new ArrayList ();
		
				AndroidJavaClass pluginClass = new AndroidJavaClass ("com.outsource.alerthandler.UtilityHandler");

				AndroidJavaObject pluginInstance = new AndroidJavaObject ("com.outsource.alerthandler.UtilityHandler");
			
				AndroidJavaObject strArray = pluginInstance.Call<AndroidJavaObject> ("getValueArray");
		
				if (strArray.GetRawObject ().ToInt32 () != 0) {	
						string[] str = AndroidJNIHelper.ConvertFromJNIArray<string[]> (strArray.GetRawObject ());
			
						foreach (string url in str) {
								valueList.Add (url);
						}

				}
				
				strArray.Dispose ();		
				pluginClass.Dispose ();
				pluginInstance.Dispose ();
				
				return valueList;
		}
	
		public static XmlParser GetInstance ()
		{
				// Created on first call. jc is only set here, so startParsing works only after
				// GetInstance has run.
				if (object.Equals (mInstance, null)) {
						mInstance = new XmlParser ();
						jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
						jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");

						AndroidJavaObject pluginInstance = new AndroidJavaObject ("com.outsource.alerthandler.UtilityHandler");
						pluginInstance.CallStatic ("SetInstance", jo);
						pluginInstance.Dispose ();
				}
				return mInstance;
		}
	
		public void startParsing (string aUrl)
		{
		
				AndroidJavaObject pluginInstance = new AndroidJavaObject ("com.outsource.alerthandler.UtilityHandler");
				jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		
				// Passes the feed URL, the current activity, a new callback proxy and false to the
				// plugin.
				pluginInstance.Call ("FetchXmlAndParse", new object[] { aUrl,jo,new XMlParsingCallback (),false});
				pluginInstance.Dispose ();
		}
	
		private class XMlParsingCallback : AndroidJavaProxy
		{
				public XMlParsingCallback ()
						: base("com.outsource.alerthandler.IXmlParsingCompleted")
				{
				}
			
				public void completed ()
				{
						// Raising an event with no handlers throws, so subscribers must be
						// attached before the plugin calls back. ZneGifLoader subscribes before
						// calling startParsing.
						XmlParser.GetInstance ().mParsingEvent (XmlParser.GetInstance ().GetTagArray (), XmlParser.GetInstance ().GetValueArray ());
				}

				public void failedToLoad ()
				{
						XmlParser.GetInstance ().mParsingFailed ();
				}
		}
}
