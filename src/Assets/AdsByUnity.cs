using UnityEngine;
using UnityEngine.Advertisements;
using System;
using System.Net;
using System.IO;

/// <summary>
/// Singleton. ShowAd tries at most one ad per instance; once the flag is set, later calls load the
/// level directly.
/// </summary>
public class AdsByUnity : MonoBehaviour {

	public static AdsByUnity ABU; // reference this script from anyone
	
	void Awake () {
		if(ABU != null){
			Destroy(this); // do not have more than one instance
		}
		else{
			ABU = this; // this script will be the ref
		}

		if(Advertisement.isSupported)
		{
			Advertisement.allowPrecache = true;
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false); // Saved in Unity Services
		}
		else
		{
			Debug.Log("Platform not supported");
		}
	}

	// This bool is for soft show ads only, one for each level
	private bool TriedToShowAdDuringLevel = false;

	public void ShowAd(string levelToLoadAfterAd)
	{
		bool isConnected = false;

		// Turn isConnected true only if the fetched page start looks like a regular web page
		string sHtml = GetHtmlFromUri("http://google.com");

		// The marker must appear in the first 80 characters read. A failed fetch returns an empty
		// string and counts as offline.
		if(sHtml.Contains("schema.org/WebPage"))
		{
			isConnected = true;
		}
		
		if(isConnected == false || TriedToShowAdDuringLevel == true)
		{
			// Just load the level, dont bother with videos
			Application.LoadLevel(levelToLoadAfterAd);
		}
		else
		{
            ShowOptions options = new ShowOptions();
            options.pause = true;
            options.resultCallback = result => {
                Debug.Log(result.ToString());
                // Loads on any result, including skipped or failed ads.
                Application.LoadLevel(levelToLoadAfterAd); // Load regardless of ad pressed or not
            };
            Advertisement.Show(null, options);
		}

		// Set the hard show ad back button bool true
		TriedToShowAdDuringLevel = true;
	}
	
	public string GetHtmlFromUri(string resource)
	{
		string html = string.Empty;
		
		HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(resource);
		req.Timeout = 2000; // a slow or unreachable network holds the game no longer than this
		req.ReadWriteTimeout = 2000;
		try
		{
			using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
			{
				// Only statuses 200 to 298 are read.
				bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
				if(isSuccess)
				{
					using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
					{
						// A single Read of at most 80 characters. Slots it did not fill stay '\0'
						// and are appended too.
						char[] cs = new char[80];
						reader.Read(cs, 0, cs.Length);
						foreach(char ch in cs)
						{
							html += ch;
						}
					}
				}
			}
		}
		catch
		{
			// To call this exception you would want connectivity issues or a bad url/htmlwebrequest
			return string.Empty;
		}
		
		return html;
	}
}
