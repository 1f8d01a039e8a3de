/*
 * Decides at startup whether the installed build matches the store version before loading the
 * start scene. Start subscribes to the checker, starts the check and starts a timeout, and
 * whichever finishes first settles the flow. A failed check loads the start scene at once and a
 * differing version shows the update window. A matching version does nothing here, so the timeout
 * is what loads the scene. Both window buttons remove the window and load the scene, and OK first
 * opens the platform's store page.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;


public class CheckVersionController : MonoBehaviour
{
    [SerializeField] private VersionChecker _checker;
    [SerializeField] private string _configPath;
    [SerializeField] private string _iosVersion;
    [SerializeField] private string _androidStoreUrl;
    [SerializeField] private string _iosStoreUrl;
    [SerializeField] private GameObject _window;
    [SerializeField] private GameObject _root;
    [SerializeField] private float _timeOut;

    private Coroutine _timeOutRoutine;
    
    private void Start()
    {
        _checker.Result += CheckerOnResult;
        _checker.ChekVersion(_configPath);
        _timeOutRoutine = StartCoroutine(TimeOut());
    }

    private void CheckerOnResult(bool b, string s)
    {
        string clientVersion = string.Empty;
        
        if(b)
        {
            Debug.LogFormat("[Version checker]: StoreVersion {0}", s);
            
            var res = Resources.Load<TextAsset>("ShortVersion");
            if(res != null)
            {
                // Strips the "Version: " prefix so the resource text compares directly with the
                // store string.
                clientVersion = res.text.Replace("Version: ", string.Empty).Trim();
            }
            
            Debug.LogFormat("[Version checker]: AppVersion {0}", clientVersion);
            // If the resource is missing, clientVersion stays empty, so any non-empty store
            // version differs and the window is shown.
            if(clientVersion != s)
            {
                _window.SetActive(true);
               
                StopCoroutine(_timeOutRoutine);
            }
        }
        else
        {
            StopCoroutine(_timeOutRoutine);
            StartCoroutine(LoadStartScene());
            Debug.Log("[Version checker]: FailedToLoad");
        }
    }

    public void CancelButton()
    {
        DeletePanel();
        StartCoroutine(LoadStartScene());
    }
    public void OkButton()
    {
        var url = Application.platform == RuntimePlatform.IPhonePlayer ? _iosStoreUrl : _androidStoreUrl;
        Application.OpenURL(url);
        DeletePanel();
        StartCoroutine(LoadStartScene());
    }

    void DeletePanel()
    {
        Destroy(_window.gameObject);
    }

    public IEnumerator LoadStartScene()
    {
        // Waits half a second, then destroys the root and loads "_Start" additively alongside the
        // current scene.
        yield return new WaitForSeconds(0.5f);
        Destroy(_root.gameObject);
        SceneManager.LoadScene("_Start", LoadSceneMode.Additive);
    }
    
    private IEnumerator TimeOut()
    {
        yield return new WaitForSeconds(_timeOut);
        _checker.Dispose();
        StartCoroutine(LoadStartScene());
        Debug.Log("[Version checker]: TimeOut");
    }
}
