// Plays Unity's part for the game's scripts: builds the scene objects they find by name, delivers the collisions,
// plays the frames and answers the screens as a player would. What the scripts do shows as the stand-ins print it.
using UnityEngine;

// The scripts find these objects by name, so the names "GALLENIAUtil", "Player" and
// "ModalGenericListUI" must stay exactly as written.
new GameObject("GALLENIAUtil").AddComponent<GALLENIAUtil>();
PlayerAttackComponent player = new GameObject("Player").AddComponent<PlayerAttackComponent>();
player.nickName = "Brawler";
player.beatDowns = 12;
player.lunchMoney = 40;
player.invitedFriends.Add("Sam");
GenericListUI listUI = new GameObject("ModalGenericListUI").AddComponent<GenericListUI>();
Application.LoadLevel("School");

SaveSpot saveSpot = new GameObject("SaveSpot").AddComponent<SaveSpot>();
Collision bump = new Collision { gameObject = player.gameObject };
saveSpot.OnCollisionEnter(bump);
MonoBehaviour.PlayFrames(1);
player.lunchMoney += 5;
saveSpot.OnCollisionEnter(bump); // within 3 s: ignored
MonoBehaviour.PlayFrames(3);
// Four seconds after the first hit, so this hit counts again.
saveSpot.OnCollisionEnter(bump);

QuestFB quest = new GameObject("Quest").AddComponent<QuestFB>();
quest.isRequest = true;
quest.init();
quest.completeQuest();

APIService.uploadPhotoToFB(player);
MonoBehaviour.PlayFrames(1);
GALLENIAUtil.getInstance().confirmation.answer(true);
// The list takes its items only in its next Update, so a 0.1 s frame must pass before it is read.
MonoBehaviour.PlayFrames(0.1f);
Debug.Log("list: " + listUI.label + ", " + listUI.items.Count + " item(s), button " + listUI.actionButtonText);
((InputAndPreviewListItem)listUI.items[0]).input = "Me at school";
listUI.pressActionButton();
