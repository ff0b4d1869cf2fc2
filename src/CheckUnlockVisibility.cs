/*
 * Decides whether an unlock option stays visible by asking a promotion server for a '#'-separated
 * package list. The static isUnlockVisible flag is cleared when no listed package is missing from
 * the device. Start reads the network country code and game name, builds the query and runs
 * FatchPackageName, which passes a successful response to SplitURL. The flag starts true and stays
 * true if the request errors or any step throws, because every exception is caught and ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CheckUnlockVisibility : MonoBehaviour {

    public static bool isUnlockVisible = true;

    private const string BASE_URL_TO_GET_PACKAGES = "http://www.promo.example/app_content_v2/promotion/promotion.php";
    private string mFilterPackage;

    private int mURL_Length = 1;

    static List<string> mPackage = new List<string>();

    private string AppName = "Air Traffic Rsuh 2";

	 string CountryCode="in";

	// Use this for initialization
	void Start () {

        try
        {
			// Uses the Android "phone" system service to read the network country ISO code; any
			// exception here skips the request, leaving isUnlockVisible true.
			AndroidJavaObject telephonyManager = ElnonorUtilityAndroid.GetUnityActivity().Call<AndroidJavaObject>("getSystemService", "phone");

			CountryCode = telephonyManager.Call<string>("getNetworkCountryIso"); 


            AppName = ElnonorUtilityAndroid.GetGameName();

            // Spaces become underscores before the name is placed in the query string.
            AppName = AppName.Replace(" ", "_");

            string url = BASE_URL_TO_GET_PACKAGES + "?countryCode=" +CountryCode+"&platform=android&unity=1&appName="+AppName+"&v=2";

            Debug.Log(url);

           WWW www = new WWW(url);

            StartCoroutine(FatchPackageName(www));
           
        }
        catch (Exception ex)
        {
        }
	}

    IEnumerator FatchPackageName(WWW www)
    {
        yield return www;

        try
        {
            if (www.error == null)
            {

                string result = www.text;
                Debug.Log("WWW Ok!: " + www.text);
                SplitURL(result);
            }
            else
            {
                Debug.Log("WWW Error: hello " + www.error);
            }
        }
        catch
        {

        }
    }
    private string[] mTempPackage = new string[1];
    private void SplitURL(string result)
    {
        try
        {
            string[] delimiterString = { "#" };
            // Parts left empty by repeated or trailing '#' are dropped before the entries are
            // trimmed.
            string[] text = result.Split(delimiterString, StringSplitOptions.RemoveEmptyEntries);

            mURL_Length = text.Length;

            mTempPackage = new string[mURL_Length];

            for (int i = 0; i < mTempPackage.Length; i++)
            {
                mTempPackage[i] = text[i].Trim();
            }

            mPackage.Clear();
            // For an entry such as "com.a.b_extra", only the part before the first '_' ("com.a.b")
            // is checked for installation, but the full entry is stored in mPackage.
            for (int i = 0; i < mTempPackage.Length; i++)
            {
                if (mTempPackage[i].Contains("_"))
                {
                    string[] delimiterStrings = { "_" };
                    string[] _text = mTempPackage[i].Split(delimiterStrings, StringSplitOptions.RemoveEmptyEntries);

                    mFilterPackage = _text[0].Trim();
                }
                else
                {
                    mFilterPackage = mTempPackage[i];

                }
                
                if (!ElnonorUtilityAndroid.IsPackageInstalled(mFilterPackage))
                {
                    mPackage.Add(mTempPackage[i]);
                }
            }


            // An empty response also yields zero entries, so it hides the unlock as well.
            if (mPackage.Count == 0)
            {
                isUnlockVisible = false;
            }
        }
        catch (Exception ex)
        {

        }
    }
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {    }
}
