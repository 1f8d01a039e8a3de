/*
 * Asks for Android external-storage write permission before the game starts, then loads the
 * "_CheckVersion" scene additively. Awake skips every prompt when access is already granted or
 * when the player has permanently refused before. Otherwise it runs a chain of up to three native
 * alerts on the shared AndroidAlertMain instance. Each Ok handler issues a permission request
 * whose grant callback loads the scene. Each denial callback moves the chain to the next alert.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AskForPermissions : MonoBehaviour {
    
    public string MessageTitle {
        get {
        return IsRussian ? "Внимание!" : "Permission request";
        }
    
    }
    
    public string MessageText1 {
        get {
            return IsRussian ? "Дайте, пожалуйста, разрешение на доступ к внешней памяти, чтобы игра могла считывать данные из файла дополнений" : "You are going to get a permission request to access device storage. This way will be able to save data locally.";
        }
    }
    
    public string MessageText2 {
        get {
            return IsRussian ? "Если вы не разрешите доступ к внешней памяти, на некоторых устройствах игра не сможет запуститься" : "The game cannot store data to your device without access permission.";
        }
    }
    
    public string MessageText3 {
        get {
            return IsRussian ? "Если возникнут проблемы с запуском игры, дайте пожалуйста доступ к внешней памяти в настройках приложения" : "The game cannot operate fully without access permission. You can allow access to the device storage in the application settings";
        }
    }

    public string Ok
    {
        get { return "Ok"; }
    }

    /// <summary>
    /// Only a Russian system language selects the Russian texts; every other language gets English.
    /// </summary>
    bool IsRussian
    {
        get
        {
            return Application.systemLanguage == SystemLanguage.Russian;
        }
    }

    public void Awake()
    {
	    // The flag is written only by OnDenied2 after a permanent denial. Its default of 0 means a
	    // fresh install always reaches the prompts when permission is missing.
	    if (!UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE) && PlayerPrefs.GetInt("NEVER_ASK_PERMISSIONS", 0) != 1)
	    {
		    var instance = AndroidAlertMain.Instance;
		    // The handler is subscribed before the alert is shown, so the press cannot be missed.
		    instance.OkButtonPressed += OnOkButtonPressed1;
		    instance.ShowAlertOk(MessageTitle, MessageText1, Ok);
	    }
	    else
	    {
		    LoadStartScene();
	    }
    }

    private void LoadStartScene()
    {
		SceneManager.LoadScene("_CheckVersion", LoadSceneMode.Additive);
    }

    private void OnOkButtonPressed1()
    {
	    // The handler unsubscribes before anything else, so a later alert's Ok press does not run
	    // this stage again alongside its own handler.
	    AndroidAlertMain.Instance.OkButtonPressed -= OnOkButtonPressed1;
	    UniAndroidPermission.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE, LoadStartScene, OnDenied1);
    }
    
    /// <summary>
    /// `always` is true when the user chose not to be asked again. The second request is then
    /// pointless, so the chain jumps straight to the final notice, which also stores the opt-out
    /// flag.
    /// </summary>
    private void OnDenied1(bool always)
    {
	    if (always)
	    {
		    OnDenied2(true);
		    return;
	    }
	    
	    var instance = AndroidAlertMain.Instance;
	    instance.OkButtonPressed += OnOkButtonPressed2;
	    instance.ShowAlertOk(MessageTitle, MessageText2, Ok);
    }

    private void OnOkButtonPressed2()
    {
	    AndroidAlertMain.Instance.OkButtonPressed -= OnOkButtonPressed2;
	    UniAndroidPermission.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE, LoadStartScene, OnDenied2);
    }
    
    private void OnDenied2(bool always)
    {
	    if (always)
	    {
		    PlayerPrefs.SetInt("NEVER_ASK_PERMISSIONS", 1);
		    // Saving immediately means the next launch's Awake reads the flag as 1 and skips the
		    // prompts.
		    PlayerPrefs.Save();
	    }
	    
	    var instance = AndroidAlertMain.Instance;
	    instance.OkButtonPressed += OnOkButtonPressed3;
	    instance.ShowAlertOk(MessageTitle, MessageText3, Ok);
    }
    
    private void OnOkButtonPressed3()
    {
	    // The last stage loads the scene whether or not permission was granted.
	    LoadStartScene();
    }
}
