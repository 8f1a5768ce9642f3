/*
 * When a player's attack component collides with this object, it shares progress to Facebook. It
 * then ignores collisions until the delayed callback sets detecting back. The static counters are
 * shared by every instance for the whole run, so a stat already posted from one spot is not posted
 * again from another.
 */
using UnityEngine;

public class SaveSpot : MonoBehaviour
{    
    static int latestLunchMoney = 0;
    static int latestBeatDown = 0;
    static int showCounter = 0;
    
    bool detecting = true;

    public void OnCollisionEnter(Collision collision)
    {
        if (!detecting)
        {
            return;
        }
        PlayerAttackComponent playerAttackComponent = collision.gameObject.GetComponent<PlayerAttackComponent>();

        if (playerAttackComponent != null)
        {
            // Cleared before the delayed reset is scheduled, so repeated contacts during the delay
            // are ignored.
            detecting = false;
            GALLENIAUtil.getInstance().doStartCoRoutine( delegate() 
            {
                detecting = true;
            },  3);
            doAction(true);
        }
    }

    /// <summary>
    /// With alwaysCheckin false, only every tenth call reaches checkin: calls 1 to 9 just count,
    /// and call 10 checks in. Editor runs never post.
    /// </summary>
    public static void doAction(bool alwaysCheckin)
    {
        if (!Application.isEditor)
        {
            if (alwaysCheckin)
            {
                checkin(alwaysCheckin);
            }
            else
            {
                showCounter++;
            }
            
            if (!alwaysCheckin && showCounter % 10 == 0)
            {
                
                checkin(alwaysCheckin);
            }
        }
    }

    /// <summary>
    /// Posts at most once per call, checking beat downs before lunch money. If neither has risen
    /// and alwaysCheckin is false, nothing is posted.
    /// </summary>
    public static void checkin(bool alwaysCheckin)
    {
        PlayerAttackComponent player = GALLENIAUtil.getPlayer();
        if (player.beatDowns > latestBeatDown)
        {
            APIService.postToFB("I've beat down " + player.beatDowns + " people in MMORPG Project!!!");
            latestBeatDown = player.beatDowns;
        }
        else if (player.lunchMoney > latestLunchMoney)
        {
            APIService.postToFB("I've got $" + player.lunchMoney + " in MMORPG Project!!!");
            latestLunchMoney = player.lunchMoney;
        }
        else if (alwaysCheckin)
        {
            APIService.postToFB("Join me or fight me in the Best MMORPG Game on Android!!  You can even make your own quests in this game.  How cool is that!?!?");
        }
      
    }
}
