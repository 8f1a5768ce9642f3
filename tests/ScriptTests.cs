/*
 * Tests of SaveSpot, QuestFB and AppRequestService, read back through the device's fbPost,
 * appRequest and logFlurryEvent calls. The save spot keeps the figures it last posted across
 * tests, so stats are raised through rise() to stay above any earlier post.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScriptTests : SceneTest
{
    private static int figure;

    // Higher than any figure the save spot has posted before (it keeps the last ones statically).
    private static int rise()
    {
        // Shared by all tests: it gives 1000, 2000, 3000 and so on.
        return figure += 1000;
    }

    private static object[] postedMessages()
    {
        // Index 1 of an fbPost call holds the message text.
        return sent("fbPost").Select(post => post[1]).ToArray();
    }

    [Fact]
    public void SaveSpotPostsWhatRoseAndIgnoresHitsFor3Seconds()
    {
        SaveSpot spot = new GameObject("SaveSpot").AddComponent<SaveSpot>();
        Collision bump = new Collision { gameObject = player.gameObject };
        player.beatDowns = rise();
        player.lunchMoney = rise();

        spot.OnCollisionEnter(bump);
        MonoBehaviour.PlayFrames(2.9f);
        spot.OnCollisionEnter(bump);
        Assert.Single(postedMessages());
        MonoBehaviour.PlayFrames(0.1f);
        spot.OnCollisionEnter(bump);
        MonoBehaviour.PlayFrames(3);
        spot.OnCollisionEnter(bump);

        // One post per accepted hit: beat downs first, then lunch money, then the generic message
        // once nothing unposted has risen.
        Assert.Equal(new object[] {
            "I've beat down " + player.beatDowns + " people in MMORPG Project!!!",
            "I've got $" + player.lunchMoney + " in MMORPG Project!!!",
            "Join me or fight me in the Best MMORPG Game on Android!!  You can even make your own quests in this game.  How cool is that!?!?" },
            postedMessages());
    }

    [Fact]
    public void SaveSpotIgnoresOthersAndPostsNothingInTheEditor()
    {
        SaveSpot spot = new GameObject("SaveSpot").AddComponent<SaveSpot>();
        player.beatDowns = rise();

        spot.OnCollisionEnter(new Collision { gameObject = new GameObject("Rock") });
        Application.isEditor = true;
        spot.OnCollisionEnter(new Collision { gameObject = player.gameObject });

        // Neither a hit from another object nor one in the editor gets as far as printing "about
        // to fb".
        Assert.DoesNotContain(printed(), line => line.StartsWith("about to fb"));
    }

    [Fact]
    public void DoActionChecksInOnEvery10thCallWithOnlyWhatRose()
    {
        for (int i = 0; i < 20; i++)
        {
            player.beatDowns = rise();
            SaveSpot.doAction(false);
        }
        // Twenty calls with rising beat downs give two posts, one per tenth call; ten more calls
        // with no rise give none.
        Assert.Equal(2, postedMessages().Length);

        for (int i = 0; i < 10; i++)
            SaveSpot.doAction(false);
        Assert.Equal(2, postedMessages().Length);
    }

    [Fact]
    public void QuestFBStaysInTheLevelAndInvitesOrPosts()
    {
        Application.LoadLevel("School");
        QuestFB quest = new GameObject("Quest").AddComponent<QuestFB>();
        quest.isRequest = true;

        quest.init();
        quest.completeQuest();
        // After init and completion, both level names and the loaded level stay "School", the
        // level loaded before init.
        Assert.Equal("School", quest.levelToGoTo);
        Assert.Equal("School", quest.levelToGoToWhenDone);
        Assert.Equal("School", Application.loadedLevelName);
        Assert.Single(sent("appRequest"));

        quest.isRequest = false;
        quest.completeQuest();
        Assert.Single(postedMessages());
    }

    [Fact]
    public void InviteFriendsLogsAndSendsTheInvitedFriends()
    {
        player.invitedFriends.AddRange(new[] { "Sam", "Kim" });

        AppRequestService.inviteFriends();

        Assert.Equal(new object[] { "requestToFB" }, Assert.Single(sent("logFlurryEvent")));
        // The receiver "Player" comes after the request text and the comma-joined friends.
        Assert.Equal(new object[] { APIService.fbReqTxt, "Sam,Kim", "Player" }, Assert.Single(sent("appRequest")));
    }
}
