/*
 * When the animator leaves the state this behaviour is attached to, it asks the GameController
 * singleton whether the game is cleared. Only if it is does it tell the object tagged as the menu
 * controller to open the game-clear menu. Otherwise it returns and sends nothing. It keeps no
 * state, and its constructor does nothing.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

//=======================================================
// ステート終了時、クリアしていたらクリア画面を呼び出す.
//=======================================================
public class OnStateExitJoyJudgeClear : StateMachineBehaviour
{
	//-----------------------------------------------------------------
	// Alloc.
	//-----------------------------------------------------------------
	public OnStateExitJoyJudgeClear()
	{
	}

	//-----------------------------------------------------------------
	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	//-----------------------------------------------------------------
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// クリアしていなかったら
		if(SingletonMonoBehaviour<GameController>.Instance.IsGameClear() == false)
		{
			return;
		}

		// 卵から孵ったらクリア画面を呼び出す
		MessageSender.SendWithTag<MenuCommonData.MenuType>(
			Define.GetTagName(Define.TagId.TAG_MENU_CONTROLLER),
			"OpenMenu",
			MenuCommonData.MenuType.MENU_GAME_CLEAR
		);

	}
};
