/*
 * Fetches the store version in two requests and reports it through Result. ChekVersion downloads a
 * file under the given path whose text becomes the URL of the store page. That page is then
 * downloaded and matched against AndroidPattern. Any request error reports false and an empty
 * string. Dispose stops whichever request coroutine is running.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using System.Text.RegularExpressions;

public class VersionChecker : MonoBehaviour
{
    private string _iosUrlFile = "CheckVersion/Ios.txt";
    private string _androidUrlFile = "CheckVersion/Android.txt";

    private const string AndroidPattern = @"(?<=itemprop=""softwareVersion"">)(\s*[^\s]+)";
    private const string IosPattern = @"(?<=""version"":"")([0-9]\.)+([0-9])";
    private const string CheckPattern = @"([0-9]\.)+";

    private Coroutine _loadCoroutine;
    private Coroutine _loadUrlCoroutine;
    
    public event Action<bool,string> Result = (b,s)=>{};
    
    public void ChekVersion(string path)
    {
        var androidUrl = path + _androidUrlFile;
        _loadUrlCoroutine = StartCoroutine(GetLoadUrl(androidUrl));
    }

    private void Parse(string data)
    {
        string pattern = string.Empty;
    
        pattern = AndroidPattern;
        
        var match = Regex.Match(data, pattern);
        // A page with no match gives an empty value, which fails the digit-dot check and is
        // reported as false.
        Result.Invoke(Regex.IsMatch(@match.Value, CheckPattern), @match.Value.Trim());
    }

    IEnumerator GetLoadUrl(string url)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.Send();
        if(www.isError)
        {
            Result.Invoke(false, string.Empty);
            Debug.Log(www.error);
        }
        else
        {
            // The first response's text is the address for the second request.
            _loadCoroutine = StartCoroutine(GetText(www.downloadHandler.text));
        }
    }
    
    IEnumerator GetText(string url)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.Send();

        if(www.isError)
        {
            Result.Invoke(false, string.Empty);
            Debug.Log(www.error);
        }
        else
        {
            Parse(www.downloadHandler.text);
        }
    }

    public void Dispose()
    {
       if (_loadCoroutine != null)
           StopCoroutine(_loadCoroutine);
       if (_loadUrlCoroutine != null)
           StopCoroutine(_loadUrlCoroutine);
    }
}
