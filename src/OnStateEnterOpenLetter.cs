using UnityEngine;

//=======================================================
// ステート変化の時にゲームオーバー画面を呼ぶ命令.
//=======================================================
public class OnStateEnterOpenLetter : StateMachineBehaviour
{
	//-----------------------------------------------------------------
	// Alloc.
	//-----------------------------------------------------------------
	public OnStateEnterOpenLetter()
	{
	}

	//-----------------------------------------------------------------
	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	//-----------------------------------------------------------------
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Entering this state opens the game-over menu. The request goes by tag to the menu
		// controller object, not to this animator, so it depends on that tag being present in the
		// scene.
		Debug.Log("[LetterController] letter is opened.");

		// 手紙メニューを開くように命令する
		MessageSender.SendWithTag<MenuCommonData.MenuType>(
			Define.GetTagName(Define.TagId.TAG_MENU_CONTROLLER),
			"OpenMenu",
			MenuCommonData.MenuType.MENU_GAME_OVER
		);
	}
};
