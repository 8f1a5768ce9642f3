/*
 * Gathers the game's calls into native platform code behind static methods. Most Android features
 * go through androidCall, which finds the activity Unity is running in and invokes a Java method
 * on it by name. androidCallWithReturn does the same and also hands back the Java result.
 * GALLENIAUtil's isAmazonVersion flag decides the store link, the leaderboard service and whether
 * Google billing is started. The photo flow is spread over uploadPhotoToFB, the takePicture
 * coroutine and its confirmation callbacks, which share the static cameraReady flag and
 * pathToImage.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// 
/// This class is a single point of entry for invoking native code.
/// This class should be the only place where all the native code should be called from.
/// 
/// 
/// An Android build will always include an android call within the same namespace of this class.
/// There needs to be one method for each android call.  Or multiple methods, each parameter scenario could 
/// have its own method exposed, but only one call made to invoke the android code.
/// 
/// </summary>
public class APIService
{
	/// <summary>
	/// Set by exitGame when it runs in the editor, just before every active GameObject is
	/// destroyed.
	/// </summary>
	public static bool isGameTurnedOff;

    /// <summary>
    /// Holds the last id given to setVirtualItemId, even a null one. The Android side is told only
    /// about non-null ids.
    /// </summary>
    public static string virtualItemId;
    /// <summary>
    /// Lets toggleAd create the banner a single time. Later calls only show or hide it.
    /// </summary>
    private static bool adMobBannerAlreadyCreated;
    /// <summary>
    /// Guards showSponsorPay so the offer-wall plugin's Start runs once per run, before the first
    /// wall is launched.
    /// </summary>
    static bool sponsorPayStarted = false;

    #region iphone

    /// <summary>
    /// Bound through __Internal, so these symbols are resolved from the iOS app binary itself
    /// rather than from a separate library.
    /// </summary>
    [DllImport("__Internal")]  
	private static extern string _GetCFBundleVersion();

	[DllImport("__Internal")]  
	private static extern void _logFlurryEvent(string str);
	
    [DllImport("__Internal")]  
	private static extern void _initFlurry(string str);
	#endregion

    /// <summary>
    /// The default store listing, which getStoreLink returns unless the build is the Amazon
    /// version.
    /// </summary>
    private static string storeLink = "https://play.google.com/store/apps/details?id=com.obritra.mmoproject";

    /// <summary>
    /// The message text sent with the Facebook app request in AppRequestService.inviteFriends.
    /// </summary>
    public static string fbReqTxt = "I am playing a really fun and action packed multi-player game and I need your help!  Hurry and login, the fight is getting intense!";


    public static string getStoreLink()
    {
        // Amazon builds point to the Amazon Appstore listing instead of Google Play.
        if (GALLENIAUtil.getInstance().isAmazonVersion)
        {
            return "http://www.amazon.com/gp/mas/dl/android?p=com.obritra.mmoproject";
        }
        return storeLink;
    }



    public static string getFBAppLink()
    {
        return "www.facebook.com/appcenter/mmoproject";
    }

    private static string screenshotFilename = "galleniaPhoto.jpg";
    /// <summary>
    /// Static initialisers run in textual order, so screenshotFilename is already set here.
    /// takePicture writes to this path and the Post action reads from it, so each capture replaces
    /// the last one.
    /// </summary>
    private static string pathToImage = Application.persistentDataPath + "/" + screenshotFilename;
    /// <summary>
    /// Built by calling getFBAppLink, so the caption ends with the app-center link.
    /// </summary>
    private static string photoCaption = "A photo I took in the MMORPG Project Game!  Come take some photos with me! " + getFBAppLink();
    private static string photoError = "Your device cannot take photos in this game";

    /// <summary>
    /// Cleared when a capture starts. takePicture sets it back on each way out: when the written
    /// file is missing, when the post confirmation is accepted, and when it is declined.
    /// </summary>
    public static bool cameraReady = true;



    public static string getFBPageLink()
    {
        return "http://www.facebook.com/SchoolOfChaosCommunity";
    }

    /// <summary>
    /// A null parameters array selects the no-argument Call overload. The using blocks dispose both
    /// Java handles after each call. In the editor there is no Java activity, so the method returns
    /// at once and nothing happens.
    /// </summary>
    public static void androidCall(string method, object[] parameters)
    {
        if (Application.isEditor)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                if (parameters != null)
                    jo.Call(method, parameters);
                else
                    jo.Call(method);
            }
        }
    }


    /// <summary>
    /// Uses the same activity lookup as androidCall but returns the Java result converted to T. It
    /// has no editor check of its own; getEmails, getLang and getVersion test Application.isEditor
    /// before calling it.
    /// </summary>
    public static T androidCallWithReturn<T>(string method, object[] parameters)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                if (parameters != null)
                    return jo.Call<T>(method, parameters);
                return jo.Call<T>(method);
            }
        }
    }

    /// <summary>
    /// Asks Java for the device accounts as one comma-separated string. For example, "a,b" gives
    /// two entries, and StringSplitOptions.None keeps empty pieces, so "a,,b" gives three. In the
    /// editor, or when Java returns null or an empty string, it falls back to the one saved
    /// address.
    /// </summary>
    public static List<string> getEmails()
    {
        string result = null;
        if (!Application.isEditor)
        {
            result = androidCallWithReturn<string>("getAccounts", null);
        }
        if (result == null || result.Length == 0)
        {
            return getEmail();
        }
        return new List<string>( result.Split(new string[] { "," }, StringSplitOptions.None));
    }

    /// <summary>
    /// Returns null rather than an empty list when no address is stored, so callers of getEmails
    /// can receive null.
    /// </summary>
    private static List<string> getEmail()
    {
        string email = PlayerPrefs.GetString("verifiedEmailAddress", string.Empty);

        if (email.Length == 0)
        {
            return null;
        }
        return new List<string>(new string[] { email });
    }

    /// <summary>
    /// Writes under the same PlayerPrefs key that getEmail reads back.
    /// </summary>
    public static void setRegisteredEmail(string email)
    {
        PlayerPrefs.SetString("verifiedEmailAddress", email);
    }

    /// <summary>
    /// Editor runs always report "en". On a device, the Java side supplies the language string.
    /// </summary>
    public static string getLang()
    {
        if (!Application.isEditor)
            return androidCallWithReturn<string>("getLang", null);
        else return "en";
    }


    /// <summary>
    /// Falls back to the fixed version string when running in the editor or when Java returns null.
    /// </summary>
    public static string getVersion()
    {
        string version = null;
        if (!Application.isEditor)
        {
            version = androidCallWithReturn<string>("getVersion", null);

        }
        Debug.Log("version: " + version);
        if (version == null)
            version = "1.216";
        return version;
    }


    /// <summary>
    /// Allocates a full-screen RGB24 texture and then waits for the end of the frame, because
    /// ReadPixels copies the frame that has just been rendered.
    /// </summary>
    private static IEnumerator takePicture()
    {
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        yield return new WaitForEndOfFrame();
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();
        // Encodes at quality 75. The loop below checks isDone once a second, and the bytes are
        // only read after it turns true.
        JPGEncoder encoder = new JPGEncoder(texture, 75.0F);
         
        while(!encoder.isDone)
        {
            yield return new WaitForSeconds(1);
        }


        File.WriteAllBytes(pathToImage, encoder.GetBytes());


        // The existence check chooses between the error message and the caption-and-post flow.
        // Both branches set cameraReady back.
        if (!System.IO.File.Exists(pathToImage))
        {
            GALLENIAUtil.getInstance().displayMessage(photoError, true);
            cameraReady = true;
        }
        else
        {
            // On confirm, a modal list is set up with a single caption-and-preview item and a Post
            // button. cameraReady is released as soon as the list is configured, not after the
            // post is made.
            GALLENIAUtil.getInstance().displayConfirmation("postPicToFBConfirm", delegate()
            {
                GenericListUI listUI = GALLENIAUtil.getInstance<GenericListUI>("ModalGenericListUI");
                InputAndPreviewListItem inputAndPreviewListItem = null;
                // inputAndPreviewListItem is captured by both lambdas. The Post handler reads the
                // caption from the item created here, and the variable is null until the list has
                // called getItems.
                listUI.getItems = delegate(GenericListUI.OnGotItems onGotItems, GenericListItem lastItem, GenericListUI genericListUI)
                {
                    List<GenericListItem> items = new List<GenericListItem>();

                    inputAndPreviewListItem = GALLENIAUtil.instantiate<InputAndPreviewListItem>();
                    items.Add(inputAndPreviewListItem);
                    onGotItems(items);
                };
                listUI.setLabel("Enter Caption");
                listUI.setActionButton("Post", delegate()
                {
                    Debug.Log("post: " + inputAndPreviewListItem.getValue());

                    // Reads the JPEG back from disk at post time and passes it to the Java
                    // uploader together with the caption and the string "Player".
                    byte[] bytes = File.ReadAllBytes(pathToImage);

                    androidCall("uploadPhotoToFB", new object[]{ inputAndPreviewListItem.getValue(), bytes, "Player"});
                    listUI.closeAndReOpenPreviousUI();
                });

                cameraReady = true;
            }, delegate()
            {
                cameraReady = true;
            }
            );
        }
    }


    /// <summary>
    /// Takes a MonoBehaviour because a static class cannot start coroutines. The capture runs on
    /// that behaviour, so destroying it stops the capture.
    /// </summary>
    public static void uploadPhotoToFB(MonoBehaviour beh)
    {
        cameraReady = false;
        Debug.Log("photo at: " + pathToImage);
        beh.StartCoroutine(takePicture());
    }
    /// <summary>
    /// Result callback for a photo post. A non-null error is shown appended to the photo error
    /// text; otherwise a success note appears in the HUD. The result object is not read.
    /// </summary>
    public static void completionHandler(string error, object result)
    {
        if (error != null)
        {
            Debug.Log("error: " + error);
            GALLENIAUtil.getInstance().displayMessage(photoError + " - " + error, true);
        }
        else
        {
            GALLENIAUtil.getInstance().displayHudTextSystem("Photo posted to Facebook!", null);
        }
    }

    /// <summary>
    /// Starts the offer-wall plugin once, using the player's nickname. On every call, it then
    /// passes the wall launch for vc to doStartCoRoutine with a value of 3.
    /// </summary>
    public static void showSponsorPay(string appId, string token, string vc)
    {
        if (!sponsorPayStarted)
        {
            SponsorPayPluginMonoBehaviour.PluginInstance.Start(appId, GALLENIAUtil.getPlayer().nickName, token);
            sponsorPayStarted = true;
        }

        GALLENIAUtil.getInstance().doStartCoRoutine(delegate() {

            SponsorPayPluginMonoBehaviour.PluginInstance.LaunchOfferWall(vc);

        }, 3f);
    }

    public static void showTapCatalog(string vc)
    {
        androidCall("showTapCatalog", new object[] { vc });
    }

    public static void showTapCatalogIOS(string vc)
    {

    }

    public static void initLeadBoltAd(string adId)
    {
        androidCall("initLeadBoltAd", new object[] { adId });
    }

    public static void showLeadBoltAd()
    {
        androidCall("showLeadBoltAd", new object[] { false });
    }

    public static void initLeadBoltNotifs(string notifId, string iconId)
    {
        androidCall("initLeadBoltNotifs", new object[] { notifId, iconId });
    }

    /// <summary>
    /// Does nothing unless the player is in navigation mode. On a device, the Java exitGame
    /// receives the title and text. In the editor androidCall is skipped, so the game flags itself
    /// off and destroys every active GameObject.
    /// </summary>
    public static void exitGame(string exitTitle, string exitText)
    {
        if (!GALLENIAUtil.isInNavigationMode())
        {
            return;
        }
        androidCall("exitGame",  new object[]{exitTitle, exitText});
        if (Application.isEditor)
        {
            isGameTurnedOff = true;
            UnityEngine.Object[] gos = UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.GameObject));
            foreach (GameObject lgo in gos)
            {
                UnityEngine.Object.Destroy(lgo);
            }
        }
    }

    public static void tapjoyDailyReward()
    {
        androidCall("tapjoyDailyReward", null);
    }

    /// <summary>
    /// A null id still overwrites the stored value but is not forwarded to Java.
    /// </summary>
    public static void setVirtualItemId(string id)
    {
        virtualItemId = id;
        if (id != null)
            androidCall("setVirtualItemId", new object[] { id });
        
    }

    /// <summary>
    /// Just a means to make the call to across languages work
    /// </summary>
    /// <returns></returns>
    public static string getKi()
    {
		// initIAB passes this value to GoogleIAB.init.
		String base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";

        return base64EncodedPublicKey;
    }

    public static void initTapJoy(string appId, string secretKey)
    {
        androidCall("initTapConnect", new object[] { appId, secretKey });
    }

    public static void initTapJoyIOS(string appId, string secretKey)
    {

    }

    public static void setPlayerName(string name)
    {
        androidCall("setPlayerName", new object[] { name });
    }

    /// <summary>
    /// This will automatically call purchase on success
    /// </summary>
    /// <param name="unityCallbackObjectName"></param>
    public static void showTapjoyPrompt(string unityCallbackObjectName, string title, string text, string successText, string failText, bool showBuy, bool showFree, string vc)
    {
        androidCall("showTapjoyPrompt", new object[] { unityCallbackObjectName, title, text, successText, failText, showBuy, showFree, vc});
    }

    /// <summary>
    /// Only non-Amazon builds store the item id and start Google billing. stopIAB unbinds the
    /// service without checking the build.
    /// </summary>
    public static void initIAB(string virtualItemId)
    {
        if (!GALLENIAUtil.getInstance().isAmazonVersion)
        {
            setVirtualItemId(virtualItemId);
            Debug.Log("showIAB.. init");
            GoogleIAB.init(getKi());
            Debug.Log("showIAB.. init done");
        }
    }

    public static void stopIAB()
    {
        Debug.Log("stopIAB...");
        GoogleIAB.unbindService();
    }

    /// <summary>
    /// registers an id for admob ads
    /// </summary>
    /// <param name="id"></param>
    public static void initAdmob(string id)
    {
        AdMobAndroid.init(id);
    }

    /// <summary>
    /// either shows or hides depending on on
    /// </summary>
    /// <param name="on"></param>
    public static void toggleAd(bool on)
    {
        // The first call with on true creates a smart banner at the bottom centre. Every other
        // call goes to hideBanner with the inverse flag, so a repeated true shows the existing
        // banner and false hides it. A false before any banner exists still reaches hideBanner.
        if (on && !adMobBannerAlreadyCreated)
        {
            AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomCenter);
            adMobBannerAlreadyCreated = true;
        }
        else
            // if on = true, then hide = false but method is toggleAd(bool isOn) so send it a hide = !isOn instead
            AdMobAndroid.hideBanner(!on);
    }


    public static void showFullScreenAd()
    {
        // Always routes to the Vungle ad, which expects initVungle to have run first.
        showVungleAd();
    }

    /// <summary>
    /// call this to register the vunglue ad.
    /// </summary>
    /// <param name="id"></param>
    public static void initVungle(string id)
    {
        androidCall("initVungle", new object[] { id });
    }

    /// <summary>
    /// after calling init vunglue, call this
    /// </summary>
    public static void showVungleAd()
    {
        androidCall("startVungleAd", null);
    }

    public static void finishedTapjoyAction(string actionId)
    {
        Debug.Log("finishedTapjoyAction: " + actionId);
        androidCall("finishedTapjoyAction", new object[] { actionId });
    }

    public static void finishedTapjoyActionIOS(string actionId) 
    {
    }

    public static void gotoGooglePlay()
    {
        Application.OpenURL(getStoreLink());
    }

    public static void gotoTutorial()
    {
        Application.OpenURL("https://sites.google.com/a/obritra.com/tutotials/");
    }

    public static void askUserToRate(string marketUrl, string rateTitle, string rateText)
    {
        // Adds the fixed labels for the postpone and opt-out buttons to the Java rating prompt.
        androidCall("askUserToRate", new object[] { marketUrl, rateTitle, rateText, "Later", "Don't ask again" });
    }

    /// <summary>
    /// The shorter overloads chain down to the six-argument form. They fill in the default image,
    /// link name, caption and description, then the app-center link as the url.
    /// </summary>
    public static void postToFB(string msg)
    {
        postToFB(msg, "https://media.example/mmorpg.png", "The MMORPG Project", "Phase 1: School of Chaos!", "Available On The App Store and Google Play!");
    }

    public static void postToFB()
    {
        postToFB("If you love multiplayer games then you will want to join the MMORPG Project. Tell your friends.");
    }

    public static void postAcheivementFb(string questName)
    {
        postToFB("I just completed '"+questName+"' on MMORPG: School of Chaos!", "https://media.example/mmorpg.png", "MMORPG: School of Chaos", "BREAKING OUT OF THE BOX FROM TRADITIONAL MMOs!", "Available On The App Store and Google Play!");
    }

    public static void postToFB(string msg, string img, string linkName, string caption, string desc)
    {
        postToFB(msg, img, linkName, getFBAppLink(), caption, desc);
    }

    /// <summary>
    /// Each post first logs the FacebookPosted event. It then calls Java fbPost with "me" as the
    /// first argument and "GALLENIAUtil" as the last.
    /// </summary>
    public static void postToFB(string msg, string img, string linkName, string url, string caption, string desc)
    {
        Debug.Log("about to fb: " + msg + " - " + url);
        APIService.logFlurryEvent("FacebookPosted");
        androidCall("fbPost", new object[] { "me", msg, img, linkName, url, caption, desc, "GALLENIAUtil" });
    }

    /// <summary>
    /// The Java call is made only if the player accepts the confirmation; declining does nothing.
    /// setBlock(true) is applied to the confirmation that is returned.
    /// </summary>
    public static void joinForceOnFB(string friend)
    {
        GALLENIAUtil.getInstance().displayConfirmation("fbActionPrompt", delegate() { 
            androidCall("fbJoinForce", new object[] { friend });
        }, null).setBlock(true);
    }
    protected static void doJoinForceFB(string friend)
    {
    }


    /// <summary>
    /// Do kiip shiz
    /// </summary>
    /// <param name="id"></param>
    public static void doKiip(string id)
    {
        Debug.Log("kiip: " + id);
    }

    /// <summary>
    /// Amazon builds submit the raw score to GameCircle under id. Other builds send Heyzap the
    /// score as text, together with the label and the id.
    /// </summary>
    public static void reportScore(string id, int score, string scoreLabel)
    {
        if (GALLENIAUtil.getInstance().isAmazonVersion)
        {
            GameCircle.submitScore(id, score);
        }
        else
        {
            HeyzapLib.submitScore(score.ToString(), scoreLabel, id);
        }
    }

    public static void reportBeatDowns()
    {
        // Each statistic has its own fixed board id. The label repeats the number, so 12 beat
        // downs gives "12 Beat Downs".
        reportScore("A7", GALLENIAUtil.getPlayer().beatDowns, GALLENIAUtil.getPlayer().beatDowns + " Beat Downs");
    }

    public static void reportLunchMoney()
    {
        // The label prefixes a dollar sign, so 40 gives "$40".
        reportScore("3Ak", GALLENIAUtil.getPlayer().lunchMoney, "$" + GALLENIAUtil.getPlayer().lunchMoney);
    }

    public static void showLeaderBoard()
    {
        // Uses the same store split as reportScore, so the overlay shown matches the service the
        // scores went to.
        if (GALLENIAUtil.getInstance().isAmazonVersion)
        {
            GameCircle.showLeaderboardsOverlay();
        }
        else
        {
            HeyzapLib.showLeaderboards();
        }
    }

    public static void initFlurry(string id)
    {

    }

    public static void initFlurryAndroid(string id)
    {
        androidCall("initFlurry", new object[]{id});
    }

    public static void initFacebook(string id)
    {
        androidCall("initFacebook", new object[] { id });
    }

    public static void logFlurryEvent(string str)
    {
        // Logs locally and then forwards to the Java analytics bridge. postToFB and inviteFriends
        // call this before each share.
        Debug.Log("flurry: " + str);
        androidCall("logFlurryEvent", new object[] { str });
    }

    /// <summary>
    ///  The ID does not change, but the quantity at the time of purchase does!
    /// </summary>
    /// <param name="id"></param>
    public static void buyAmazonItem(string id)
    {
        Debug.Log("buyAmazonItem called: " + id);
        // Passes the item id along with the string "Player" to the Java purchase call.
        androidCall("buyAmazonItem", new object[] { id, "Player"});
    }
}
