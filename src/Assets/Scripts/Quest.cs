using UnityEngine;

public class Quest : MonoBehaviour
{
    public string levelToGoTo;
    public string levelToGoToWhenDone;

    public virtual void init()
    {
        Application.LoadLevel(levelToGoTo);
    }

    /// <summary>
    /// The game calls this when the quest's goal is met
    /// </summary>
    public void completeQuest()
    {
        // Not virtual: a subclass changes the outcome through onQuestCompleted.
        onQuestCompleted();
    }

    protected virtual void onQuestCompleted()
    {
        Application.LoadLevel(levelToGoToWhenDone);
    }
}
