/*
 * Reads a campaign tracking query string from a file in the Android app's internal files directory
 * and stores its utm_ parameters in PlayerPrefs. TryToRetrieveTrackingData is the entry point.
 * GetCampaignTrackingUrl reaches the current activity through Unity's JNI bridge and returns the
 * file text, or null if there is no file. Parse splits that text into key/value pairs, and
 * ParseAndStore saves the raw text and the five known keys, then flushes PlayerPrefs.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

namespace DRARITEC.Crafties.GoogleAnalytics {
  internal class CampaignTrackingHelper {
    public const string CampaignTrackingUrlKey = "CampaignTrackingUrl";
    public const string CampaignSourceKey   = "utm_source";
    public const string CampaignMediumKey    = "utm_medium";
    public const string CampaignTermKey      = "utm_term";
    public const string CampaignContentKey   = "utm_content";
    public const string CampaignNameKey      = "utm_campaign";
    
    const string FileName = "gaInstallData";

    /// <summary>
    /// Only these five parameters are copied to PlayerPrefs; any other key parsed from the url is
    /// ignored.
    /// </summary>
    static readonly string[] _keys = { CampaignSourceKey, CampaignMediumKey, CampaignTermKey, CampaignContentKey, CampaignNameKey };

    public static void TryToRetrieveTrackingData() {
      string campaignTrackingUrl = GetCampaignTrackingUrl();
      // A null result means the file does not exist, while an empty string means the file exists
      // but has no text; the two cases are logged at different levels.
      if (campaignTrackingUrl == null) {
        Debug.Log("Campain tracking url not found");
        return;
      }

      if (campaignTrackingUrl.Equals(string.Empty)) {
        Debug.LogWarning("Campain tracking url is empty");
        return;
      }

      ParseAndStore(campaignTrackingUrl);
    }

    private static void ParseAndStore(string campaignTrackingUrl) {
      var parameters = Parse(campaignTrackingUrl);
      // The whole raw text is stored, even when some of its pairs could not be parsed.
      PlayerPrefs.SetString(CampaignTrackingUrlKey, campaignTrackingUrl);

      string value;
      foreach (string key in _keys) {
        if (parameters.TryGetValue(key, out value)) {
          PlayerPrefs.SetString(key, value);
        }
        else {
          // Keys missing from the new url are deleted, so values from an earlier url do not
          // survive next to the new ones.
          PlayerPrefs.DeleteKey(key);
        }
      }

      PlayerPrefs.Save();
    }

    private static IDictionary<string, string> Parse(string url) {
      var dict = new Dictionary<string, string>();
      // The text is treated as a bare query string with no URL decoding:
      // "utm_source=a&utm_medium=b" gives {utm_source: a, utm_medium: b}, while pieces such as "x"
      // or "a=b=c" are skipped with a warning.
      var subStrings = url.Split('&');
      foreach (string subString in subStrings) {
        var keyValuePair = subString.Split('=');
        if (keyValuePair.Length != 2) {
          Debug.LogWarning("Can't parse substring: " + subString);
          continue;
        }
        try {
          // Dictionary.Add throws ArgumentException on a repeated key, so the first value is kept
          // and the repeat is only logged.
          dict.Add(keyValuePair[0], keyValuePair[1]);
        }
        catch (ArgumentException) {
          Debug.LogError("Key " + keyValuePair[0] + " already added");
        }
      }

      return dict;
    }

    private static string GetCampaignTrackingUrl() {
      using (var activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
        AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");

        // Get directory where the campaign tracking url file is saved to
        string absolutePath = activity.Call<AndroidJavaObject>("getFilesDir").Call<string>("getAbsolutePath");
        string campaignTrackingUrlFile = Path.Combine(absolutePath, FileName);

        // Get the file contents
        if (File.Exists(campaignTrackingUrlFile)) {
          string campaignTrackingUrl = File.ReadAllText(campaignTrackingUrlFile);
          Debug.Log("Campaign tracking url found: " + campaignTrackingUrl);
          return campaignTrackingUrl;
        }
        else {
          Debug.Log("Campaign tracking url not found (" + campaignTrackingUrlFile + ")");
          return null;
        }
      }
    }
  }
}
