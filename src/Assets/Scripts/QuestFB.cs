/*
 * A quest that keeps the player in the current scene while it runs and after it ends. On
 * completion it sends a friend invite if isRequest is set, and otherwise posts the default
 * Facebook message.
 */
using UnityEngine;

public class QuestFB : Quest
{
    public bool isRequest;

    public override void init()
    {
        levelToGoTo = Application.loadedLevelName;
        levelToGoToWhenDone =  Application.loadedLevelName;
        base.init();
    }

    protected override void onQuestCompleted()
    {
        base.onQuestCompleted();
        if (isRequest)
        {
            AppRequestService.inviteFriends();
        }
        else
        {
            APIService.postToFB();
        }
    }
}
