/*
 * Fetches a '#'-separated list of promotion entries from a server, keeps those not installed and
 * not recorded in PlayerPrefs, and starts loading the first kept entry's image into a
 * zneGifAnimation found by tag. Start builds the query URL and runs FatchPackageName, which waits
 * for the download and passes the body to SplitURL. SplitURL fills the static mPackageList and
 * mClickUrlList in matching order and hands the first image URL to the GIF component. Each frame,
 * Update polls that component's clip and, once it finishes without error, copies the first
 * material's main texture into the static _mTextureBanner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using zneGIF;
using System;
using System.Linq;


public class BannerLoad : MonoBehaviour {

    private const string BASE_URL_TO_GET_PACKAGES = "http://www.promo.example/app_content_v2/promotion/square_ads/promotion_v2.php";
    private const string BASE_URL_TO_GET_IMAGE = "http://www.promo.example/app_content_v2/promotion/square_ads/";
    private const string PACKAGE_SAVED_INFO = "installed_packages";
    public static Texture2D _mTextureBanner = null;
	private string AppName = string.Empty;
	string CountryCode="in";
	Texture2D PackageTexture;
    string[] mClickPackage;

    string GetNetworkType ;

    string test;
    private static List<string> mPackageList = new List<string>();

    private static List<string> mClickUrlList = new List<string>();

    private Rect _RectPopup;
    private zneGifAnimation _gifAnimation;

	void Start ()
    {
        try
        {
            string url =BASE_URL_TO_GET_PACKAGES + "?countryCode="+CountryCode+"&platform=android&unity=1&appName="+AppName+"&v=2";

            Debug.Log(url);

            WWW www = new WWW(url);

            StartCoroutine(FatchPackageName(www));           
        }
        catch (Exception ex)
        {
        }

        // This runs after StartCoroutine, but the coroutine suspends at its first yield until the
        // download finishes, so _gifAnimation is already set when SplitURL uses it.
        FindZneGifObject();

        // Keeps this object, its running coroutine and its polling in Update alive across scene
        // loads.
        DontDestroyOnLoad(gameObject);
    }

    private void FindZneGifObject()
    {
        GameObject gifObject = GameObject.FindGameObjectWithTag("AddGif");
        _gifAnimation = gifObject.GetComponent<zneGifAnimation>();
    }

	IEnumerator FatchPackageName(WWW www)
	{
		
		// Suspends until the request completes; a null error is treated as success and the body is
		// parsed.
		yield return www;
        try
        {
            if (www.error == null)
            {
                string result = www.text;
                test = www.text;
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

    /// <summary>
    /// Entries alternate package name and click URL. For "a#u1#b#u2#c", text has 5 parts and legth
    /// is (5+1)/2 = 3, so packages get a, b, c and click URLs get u1, u2, with the third URL slot
    /// left null.
    /// </summary>
    private void SplitURL(string result)
    {
        try
        {
            char[] delimiterChars = new char[] { '#' };
            // Empty parts are dropped, so a trailing '#' adds no entry.
            string[] text = result.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
            mURL_Length = text.Length;

            int legth = (mURL_Length + 1) / 2;

            mTempPackage = new string[legth];

            mPackageClickURL = new string[legth];

            for (int i = 0; i < mURL_Length; i++)
            {
                if (i % 2 == 0)// get packagename
                {
                    mTempPackage[mPackageIndex] = text[i].Trim();
                    mPackageIndex++;
                }
                else// get url
                {
                    mPackageClickURL[mClickURLIndex] = text[i].Trim();
                    mClickURLIndex++;
                }
            }


            mPackageList.Clear();
            mClickUrlList.Clear();
            for (int i = 0; i < mTempPackage.Length; i++)
            {
                // An entry is kept only if IsPackageInstalled returns false and its name is not
                // among the '#'-separated names stored under "installed_packages". Its click URL
                // is added at the same time, so both lists share indexes.
                if ((!ElnonorUtilityAndroid.IsPackageInstalled(mTempPackage[i])) && (!PlayerPrefs.GetString(PACKAGE_SAVED_INFO, string.Empty).Split('#').Contains(mTempPackage[i])))
                {
                    mPackageList.Add(mTempPackage[i]);
                    mClickUrlList.Add(mPackageClickURL[i]);

                    count++;
                }
            }

            // Only the first kept package is shown; its image URL is the base folder followed by
            // the package name.
            if (mPackageList.Count > 0)
            {
                string packageName = BASE_URL_TO_GET_IMAGE + mPackageList[0];

                URL = packageName; 

                WWW www = new WWW(packageName);
                _gifAnimation.LoadGifClipByUrl(www.url);
            }
        }
        catch (Exception ex)
        {

        }
    }

    string URL;
    string[] mTempPackage = new string[1];

    private int mPackageIndex;
    private int mClickURLIndex;
    private int count;
    private int mURL_Length = 1;
    string[] mPackageClickURL = new string[1];

	void Update ()
    {
        UpdateGifAnimation();
    }

    private bool _isAddGifType = true;

    private int mTextureId;
    /// <summary>
    /// The texture is copied only after the clip reports DONE with no error, and only if the
    /// renderer has at least one material.
    /// </summary>
    private void UpdateGifAnimation()
    {
        if (_isAddGifType)
        {
            if (_gifAnimation._clip.GetStatus() == zneGIF.Clip.STATUS.DONE)
            {
                if (_gifAnimation._clip.GetError() == null)
                {
                    if (_gifAnimation.gameObject.GetComponent<Renderer>().materials.Length > 0)
                    {
                        mBannerTexture = _gifAnimation.gameObject.GetComponent<Renderer>().materials[0].mainTexture as Texture2D;
                        _mTextureBanner = mBannerTexture;

                    }
                }
            }
        }
    }

    private Texture2D mBannerTexture;
}
