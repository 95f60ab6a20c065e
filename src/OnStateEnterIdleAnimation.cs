using UnityEngine;

//=======================================================
// ステート変化の時に「待機状態」になると発生させる命令.
//=======================================================
public class OnStateEnterIdleAnimation : StateMachineBehaviour
{
	//-----------------------------------------------------------------
	// Alloc.
	//-----------------------------------------------------------------
	public OnStateEnterIdleAnimation()
	{
	}

	//-----------------------------------------------------------------
	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	//-----------------------------------------------------------------
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// 瞬きできるようにする
		MessageSender.SendWithTag<bool>(
			Define.GetTagName(Define.TagId.TAG_PLAYER),
			"SetBlinkable",
			true
		);

		// 揺れるように命令する
		MessageSender.SendWithTag<bool>(
			Define.GetTagName(Define.TagId.TAG_PLAYER),
			"SetMoveable",
			true
		);

		// クリックされるようにする
		MessageSender.SendWithTag<bool>(
			Define.GetTagName(Define.TagId.TAG_PLAYER),
			"SetClickable",
			true
		);

		// プレイヤーのステータスをチェック
		MessageSender.SendWithTag(
			Define.GetTagName(Define.TagId.TAG_PLAYER),
			"CheckStatus"
		);
	}

	//-----------------------------------------------------------------
	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	//-----------------------------------------------------------------
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// 瞬きをやめる時は通知する
		MessageSender.SendWithTag<bool>(
			Define.GetTagName(Define.TagId.TAG_PLAYER),
			"SetBlinkable",
			false
		);
	}
};
