/*
 * Player stats; the invited friends are joined with commas, so Sam and Kim give "Sam,Kim".
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAttackComponent : MonoBehaviour
{
    public string nickName;
    public int beatDowns;
    public int lunchMoney;
    public List<string> invitedFriends = new List<string>();

    public string getInvitedFriendsString()
    {
        return string.Join(",", invitedFriends);
    }
}
