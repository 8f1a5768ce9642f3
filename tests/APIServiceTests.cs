/*
 * Tests of APIService, each in a fresh scene from SceneTest, judged by what it sends the device
 * (read back with sent), what it prints (printed) and which confirmations it opens. Device replies
 * are preset in AndroidJavaObject.answers, and MonoBehaviour.PlayFrames advances time wherever
 * APIService waits on coroutines or list updates. Several tests switch isAmazonVersion or
 * Application.isEditor partway through, so both branches run in one test.
 */
using System.IO;
using System.Linq;
using SkiaSharp;
using UnityEngine;
using Xunit;

public class APIServiceTests : SceneTest
{
    [Fact]
    public void FacebookPostsFillInTheDefaults()
    {
        APIService.postToFB();
        APIService.postAcheivementFb("Lunch Run");
        APIService.initFacebook("fb1");

        // Device calls are recorded in order, so posts[0] comes from postToFB and posts[1] from
        // the achievement post, which quotes its name into the message.
        object[][] posts = sent("fbPost");
        Assert.Equal(new object[] { "me", "If you love multiplayer games then you will want to join the MMORPG Project. Tell your friends.",
            "https://media.example/mmorpg.png", "The MMORPG Project", "www.facebook.com/appcenter/mmoproject",
            "Phase 1: School of Chaos!", "Available On The App Store and Google Play!", "GALLENIAUtil" }, posts[0]);
        Assert.Equal(new object[] { "me", "I just completed 'Lunch Run' on MMORPG: School of Chaos!",
            "https://media.example/mmorpg.png", "MMORPG: School of Chaos", "www.facebook.com/appcenter/mmoproject",
            "BREAKING OUT OF THE BOX FROM TRADITIONAL MMOs!", "Available On The App Store and Google Play!", "GALLENIAUtil" }, posts[1]);
        // The id reaches the device unchanged, in a single call.
        Assert.Equal(new object[] { "fb1" }, Assert.Single(sent("initFacebook")));
    }

    [Fact]
    public void JoinForceBlocksTheGameUntilAnsweredAndSendsOnlyOnYes()
    {
        APIService.joinForceOnFB("Sam");
        Assert.Equal("fbActionPrompt", GALLENIAUtil.getInstance().confirmation.textKey);
        // False here shows that joinForceOnFB opens its prompt as blocking, holding navigation
        // until it is answered.
        Assert.False(GALLENIAUtil.isInNavigationMode());
        GALLENIAUtil.getInstance().confirmation.answer(false);
        Assert.True(GALLENIAUtil.isInNavigationMode());

        APIService.joinForceOnFB("Kim");
        // Only the accepted prompt sends, so the device gets "Kim" and never "Sam".
        GALLENIAUtil.getInstance().confirmation.answer(true);

        Assert.Equal(new object[] { "Kim" }, Assert.Single(sent("fbJoinForce")));
    }

    [Fact]
    public void PhotoIsTakenConfirmedCaptionedAndPosted()
    {
        GenericListUI listUI = new GameObject("ModalGenericListUI").AddComponent<GenericListUI>();

        APIService.uploadPhotoToFB(player);
        // cameraReady stays false while a capture is in progress.
        Assert.False(APIService.cameraReady);
        MonoBehaviour.PlayFrames(0.1f);
        // One 0.1 s frame is enough for the capture to save galleniaPhoto.jpg, which is decoded to
        // show it is a real JPEG at the screen's 320 by 240.
        byte[] photo = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "galleniaPhoto.jpg"));
        using (SKBitmap bitmap = SKBitmap.Decode(photo))
            Assert.Equal((Screen.width, Screen.height), (bitmap.Width, bitmap.Height));
        Assert.Equal("postPicToFBConfirm", GALLENIAUtil.getInstance().confirmation.textKey);

        GALLENIAUtil.getInstance().confirmation.answer(true);
        // Answering yes makes the camera ready again before the caption list is even filled.
        Assert.True(APIService.cameraReady);
        // The frame lets GenericListUI run Update, which is the only place it asks for its items.
        MonoBehaviour.PlayFrames(0.1f);
        Assert.Equal("Enter Caption", listUI.label);
        Assert.Equal("Post", listUI.actionButtonText);
        Assert.IsType<InputAndPreviewListItem>(Assert.Single(listUI.items)).input = "Me at school";
        listUI.pressActionButton();

        // The caption, the exact bytes of the saved file and the receiver "Player" are sent;
        // posting also empties the list.
        Assert.Equal(new object[] { "Me at school", photo, "Player" }, Assert.Single(sent("uploadPhotoToFB")));
        Assert.Empty(listUI.items);
    }

    [Fact]
    public void PhotoDeclinedSendsNothingAndCompletionShowsTheOutcome()
    {
        new GameObject("ModalGenericListUI").AddComponent<GenericListUI>();
        APIService.uploadPhotoToFB(player);
        MonoBehaviour.PlayFrames(0.1f);

        // Declining still resets cameraReady and sends nothing; completionHandler shows an error
        // ending with the error text when one is given, and HUD success when the error is null.
        GALLENIAUtil.getInstance().confirmation.answer(false);
        APIService.completionHandler("no network", null);
        APIService.completionHandler(null, "ok");

        Assert.True(APIService.cameraReady);
        Assert.Empty(sent("uploadPhotoToFB"));
        Assert.Contains("error: Your device cannot take photos in this game - no network", printed());
        Assert.Contains("hud: Photo posted to Facebook!", printed());
    }

    [Fact]
    public void AccountsAndFactsComeFromTheDevice()
    {
        // getAccounts answers one comma-separated string, which getEmails splits into an array.
        AndroidJavaObject.answers["getAccounts"] = "a@x.com,b@x.com";
        AndroidJavaObject.answers["getLang"] = "fr";
        AndroidJavaObject.answers["getVersion"] = "2.0";

        Assert.Equal(new[] { "a@x.com", "b@x.com" }, APIService.getEmails());
        Assert.Equal("fr", APIService.getLang());
        Assert.Equal("2.0", APIService.getVersion());
        APIService.setPlayerName("Brawler");
        Assert.Equal(new object[] { "Brawler" }, Assert.Single(sent("setPlayerName")));
    }

    [Fact]
    public void AccountsFallBackToTheRegisteredEmailAndFactsToTheirDefaults()
    {
        APIService.setRegisteredEmail("");
        Assert.Null(APIService.getEmails());
        APIService.setRegisteredEmail("me@x.com");
        Assert.Equal(new[] { "me@x.com" }, APIService.getEmails());
        // The version default holds on the device too, since isEditor is only set afterwards; the
        // editor then reports "en".
        Assert.Equal("1.216", APIService.getVersion());
        Application.isEditor = true;
        Assert.Equal("en", APIService.getLang());
    }

    [Fact]
    public void StoreLinksFollowTheVersion()
    {
        APIService.gotoGooglePlay();
        APIService.gotoTutorial();
        APIService.askUserToRate("market://rate", "Rate us", "Please");
        GALLENIAUtil.getInstance().isAmazonVersion = true;

        Assert.Equal("http://www.amazon.com/gp/mas/dl/android?p=com.obritra.mmoproject", APIService.getStoreLink());
        // Exactly two URLs are opened, so askUserToRate goes to the device instead, with "Later"
        // and "Don't ask again" appended.
        Assert.Equal(new[] { "open: https://play.google.com/store/apps/details?id=com.obritra.mmoproject",
            "open: https://sites.google.com/a/obritra.com/tutotials/" }, printed().Where(line => line.StartsWith("open: ")));
        Assert.Equal(new object[] { "market://rate", "Rate us", "Please", "Later", "Don't ask again" }, Assert.Single(sent("askUserToRate")));
    }

    [Fact]
    public void ScoresGoToHeyzapOrToGameCircleInTheAmazonVersion()
    {
        player.beatDowns = 7;
        player.lunchMoney = 30;

        APIService.reportBeatDowns();
        APIService.showLeaderBoard();
        GALLENIAUtil.getInstance().isAmazonVersion = true;
        APIService.reportLunchMoney();
        APIService.showLeaderBoard();

        // The exact list shows nothing else is printed; the Heyzap line reads id, score and label
        // in that order, and after the switch the lunch money of 30 goes to GameCircle.
        Assert.Equal(new[] { "Heyzap score: A7 7 7 Beat Downs", "Heyzap leaderboards", "GameCircle score: 3Ak 30", "GameCircle leaderboards" }, printed());
    }

    [Fact]
    public void BillingStartsWithTheItemOnlyOutsideTheAmazonVersion()
    {
        APIService.initIAB("coins");
        APIService.setVirtualItemId(null);
        Assert.Null(APIService.virtualItemId);
        GALLENIAUtil.getInstance().isAmazonVersion = true;
        APIService.initIAB("gems");
        APIService.stopIAB();
        APIService.buyAmazonItem("gems");

        // The device gets one setVirtualItemId call, with "coins", so setVirtualItemId(null)
        // clears only the field, and initIAB in the Amazon version sends nothing.
        Assert.Equal(new object[] { "coins" }, Assert.Single(sent("setVirtualItemId")));
        // Google billing starts once, with getKi(), from the non-Amazon call only.
        Assert.Single(printed(), line => line == "Google billing init: " + APIService.getKi());
        Assert.Contains("Google billing unbound", printed());
        Assert.Equal(new object[] { "gems", "Player" }, Assert.Single(sent("buyAmazonItem")));
    }

    [Fact]
    public void AdsCreateTheBannerOnceThenShowOrHideIt()
    {
        APIService.initAdmob("ad1");
        APIService.toggleAd(true);
        APIService.toggleAd(false);
        APIService.toggleAd(true);
        APIService.initVungle("v1");
        APIService.showFullScreenAd();
        APIService.initLeadBoltAd("lb1");
        APIService.showLeadBoltAd();
        APIService.initLeadBoltNotifs("n1", "i1");

        // Toggles true, false, true: the first creates the banner, the next two call hideBanner
        // with the opposite value, True then False.
        Assert.Equal(new[] { "AdMob init: ad1", "AdMob banner: smartBanner at BottomCenter", "AdMob hide banner: True", "AdMob hide banner: False" },
            printed().Where(line => line.StartsWith("AdMob")));
        // Vungle and LeadBolt go straight to the device, in call order.
        Assert.Equal(new[] { "initVungle", "startVungleAd", "initLeadBoltAd", "showLeadBoltAd", "initLeadBoltNotifs" },
            AndroidJavaObject.calls.Select(call => call.method));
    }

    [Fact]
    public void SponsorPayStartsOnceAndOpensEachOfferWall3SecondsLater()
    {
        APIService.showSponsorPay("app1", "token1", "coins");
        APIService.showSponsorPay("app1", "token1", "gems");
        // 29 frames of 0.1 s bring the clock to 2.9 s, so neither offer wall is open yet; one more
        // frame reaches 3 s and opens both.
        MonoBehaviour.PlayFrames(2.9f);
        Assert.DoesNotContain(printed(), line => line.StartsWith("SponsorPay offer wall"));
        MonoBehaviour.PlayFrames(0.1f);

        // The exact list shows Start ran only once, with the player's nickname as the user id.
        Assert.Equal(new[] { "SponsorPay start: app1 Brawler token1", "SponsorPay offer wall: coins", "SponsorPay offer wall: gems" }, printed());
    }

    [Fact]
    public void TapjoyAndAnalyticsCallTheDevice()
    {
        APIService.initTapJoy("tj1", "secret");
        APIService.showTapCatalog("gems");
        APIService.tapjoyDailyReward();
        APIService.showTapjoyPrompt("Player", "Free gems", "Watch", "Thanks", "Sorry", true, false, "gems");
        APIService.finishedTapjoyAction("act1");
        APIService.initFlurryAndroid("fl1");
        APIService.logFlurryEvent("started");
        APIService.doKiip("k1");

        // Calls arrive in order under the device's own names (initTapConnect, initFlurry); doKiip
        // makes no device call and only prints.
        Assert.Equal(new[] { "initTapConnect", "showTapCatalog", "tapjoyDailyReward", "showTapjoyPrompt", "finishedTapjoyAction", "initFlurry", "logFlurryEvent" },
            AndroidJavaObject.calls.Select(call => call.method));
        Assert.Equal(new object[] { "Player", "Free gems", "Watch", "Thanks", "Sorry", true, false, "gems" }, sent("showTapjoyPrompt")[0]);
        Assert.Contains("flurry: started", printed());
        Assert.Contains("kiip: k1", printed());
    }

    [Fact]
    public void ExitWaitsForNavigationModeAndTurnsTheEditorOff()
    {
        APIService.joinForceOnFB("Sam");
        APIService.exitGame("Bye", "Leave?");
        // While the blocking join-force prompt is open, exitGame sends nothing.
        Assert.Empty(sent("exitGame"));
        GALLENIAUtil.getInstance().confirmation.answer(false);

        APIService.exitGame("Bye", "Leave?");
        Assert.Equal(new object[] { "Bye", "Leave?" }, Assert.Single(sent("exitGame")));
        Application.isEditor = true;
        APIService.exitGame("Bye", "Leave?");

        // In the editor, exiting sets isGameTurnedOff and destroys every GameObject.
        Assert.True(APIService.isGameTurnedOff);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(GameObject)));
    }
}
