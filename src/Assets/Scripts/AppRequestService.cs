/*
 * Sends a Facebook friend invite through the Java bridge. It logs an analytics event first and
 * passes the player's invited-friends string.
 */
using UnityEngine;

public class AppRequestService
{
    public static void inviteFriends()
    {
        Debug.Log("fbReq: " + APIService.fbReqTxt);
        APIService.logFlurryEvent("requestToFB");
        APIService.androidCall("appRequest", new object[] { APIService.fbReqTxt, GALLENIAUtil.getPlayer().getInvitedFriendsString(), "Player" });
    }
}
