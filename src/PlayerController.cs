/*
 * Drives the on-screen character as a singleton MonoBehaviour: it wanders sideways while idle,
 * hops on a tap, and plays actions chosen by PlayerActionType. Update steps the position once a
 * timer runs out, but only while the movable flag is set. PlayAction clears the movable and
 * clickable flags, destroys icons left by an earlier action, and then lets each case turn back on
 * only what it needs. Actions fire Animator triggers through the animationTrrigers map and spawn
 * emote or item prefabs, which receive the character's current alpha through SendMessage. Textures
 * are written into two MaterialPropertyBlocks, one for the body and one for the eyes, and
 * LateUpdate pushes both to their renderers every frame.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// プレイヤーの動き・表示を制御する
/// </summary>
public class PlayerController : SingletonMonoBehaviour<PlayerController>
{
	/// <summary>
	/// プレイヤーの状態
	/// </summary>
	private enum ActorState
	{
		STATE_NORMAL = 0,
		STATE_EATING,
		STATE_SICK,
		STATE_SLEEP,

		STATE_MAX
	}

	/// <summary>
	/// マスターのボイスと動きのリンク
	/// </summary>
	public enum PlayerActionType
	{
		/// <summary>
		/// PlayAction and DebugPlayAction switch on these values; ACT_TYPE_MAX and any value
		/// without a case fall to an empty default.
		/// </summary>
		ACT_DEFAULT = 0,
		ACT_HAPPINESS,
		ACT_GOOD_FEEL,
		ACT_COMPLAIN,
		ACT_COMPLAIN_1SHOT,
		ACT_REFUSE,
		ACT_CALLING,
		ACT_CALLING_WITH_COMPLAIN,
		ACT_SICK,
		ACT_CURE,
		ACT_DRINK_MILK,
		ACT_EAT_SNACK,
		ACT_EAT_SPECIAL,
		ACT_PLAY_BALL,
		ACT_READ_BOOK,
		ACT_SING,
		ACT_SLEEP,
		ACT_DIAPER,
		ACT_ACHIEVE,
		ACT_WAVE_HAND,

		ACT_TYPE_MAX
	}

	/// <summary>
	/// プレイヤー用表情エモート
	/// </summary>
	public enum EmoteIconType
	{
		/// <summary>
		/// Each value is an index into emoteIcons_, so the inspector array must follow this order;
		/// PlayEmotion ignores values at or past EMOTE_TYPE_MAX or past the array's length.
		/// </summary>
		EMOTE_CALLING = 0,
		EMOTE_COMPLAIN,
		EMOTE_HAPPINESS,
		EMOTE_SICK,
		EMOTE_SLEEP,
		EMOTE_TWINKLE,
		EMOTE_CURE,
		EMOTE_ACHIEVE,
		EMOTE_TYPE_MAX
	}

	/// <summary>
	/// プレイヤー用アイテムエモート
	/// </summary>
	public enum ItemIconType
	{
		/// <summary>
		/// Values index itemIcons_ and are split at ITEM_BALL: PlayFood spawns ITEM_MILK through
		/// ITEM_SPECIAL_ELIZA, and PlayItem spawns ITEM_BALL through ITEM_DIAPER.
		/// </summary>
		ITEM_MILK = 0,
		ITEM_SNACK,
		ITEM_SPECIAL_NERO,
		ITEM_SPECIAL_TAMAMO,
		ITEM_SPECIAL_ELIZA,
		ITEM_BALL,
		ITEM_BOOK,
		ITEM_NOTE,
		ITEM_COVERLET,
		ITEM_DIAPER,
		ITEM_TYPE_MAX
	}

	/// <summary>
	/// プレイヤーの動きと表情
	/// </summary>
	public enum PlayerAnimationType
	{
		/// <summary>
		/// Each value maps to an Animator trigger name in animationTrrigers, so a new value also
		/// needs a dictionary entry, or the lookup in PlayAnimation throws KeyNotFoundException.
		/// </summary>
		ANIM_IDLE = 0,
		ANIM_IDLE_NOMOVE,
		ANIM_HAPPINESS,
		ANIM_COMPLAIN,
		ANIM_COMPLAIN_1SHOT,
		ANIM_REFUSE,
		ANIM_DRINK,
		ANIM_DRINK_COMPLAIN,
		ANIM_DRINK_REFUSE,
		ANIM_EAT_GOOD,
		ANIM_EAT_BAD,
		ANIM_WAVE_HAND,
		ANIM_WAVE_HAND_JOY,
		ANIM_SLEEP,
		ANIM_BALL,
		ANIM_BOOK,
		ANIM_SING,
		ANIM_ACHIEVE,

		ANIM_TYPE_MAX
	}

	/// <summary>
	/// シェーダーのプロパティ名
	/// </summary>
	static int idMainTex = Shader.PropertyToID("_MainTex");

	/// <summary>
	/// 移動の間隔
	/// </summary>
	static readonly float MOVE_INTERVAL = 1.0f;

	/// <summary>
	/// 移動の水平値
	/// </summary>
	static readonly float MOVEMENT_X = 15.0f;

	/// <summary>
	/// 移動の垂直値
	/// </summary>
	static readonly float MOVEMENT_Y = 20.0f;

	/// <summary>
	/// 待機時の移動水平最小値
	/// </summary>
	static readonly float MOVE_AREA_MIN_X = -70.0f;
	/// <summary>
	/// Move clamps x into the range -70 to 70; OnClick and SetPerformPosition set positions without
	/// this clamp.
	/// </summary>
	static readonly float MOVE_AREA_MAX_X = 70.0f;

	/// <summary>
	/// 次の移動までの秒数
	/// </summary>
	private float moveTimer_;

	/// <summary>
	/// プレイヤーの状態
	/// </summary>
	private PlayerController.ActorState state_ = PlayerController.ActorState.STATE_NORMAL;

	/// <summary>
	/// アニメーションコンポーネント
	/// </summary>
	private Animator animator_;

	/// <summary>
	/// エモートアイコン
	/// </summary>
	[EnumLabel(typeof(PlayerController.EmoteIconType))]
	public GameObject[] emoteIcons_;

	/// <summary>
	/// アイテムアイコン
	/// </summary>
	[EnumLabel(typeof(PlayerController.ItemIconType))]
	public GameObject[] itemIcons_;

	/// <summary>
	/// Inspector-set position that SetPerformPosition uses for the costume-achieve performance; it
	/// is the only place the character leaves its rest line on purpose.
	/// </summary>
	public Vector3 costumeGetPos_ = Vector3.zero;

	/// <summary>
	/// Captured from localPosition in Start and ResetGame; ResetPosition returns to it in full,
	/// while Move and EndReaction use only its y as the rest height.
	/// </summary>
	private Vector3 defaultPos_ = Vector3.zero;

	/// <summary>
	/// リアクション前の座標
	/// </summary>
	private Vector3 oldPosition_ = Vector3.zero;

	/// <summary>
	/// スプライトレンダラーコンポーネント
	/// シェーダーのパラメータ変更に使用
	/// </summary>
	private SpriteRenderer spriteRenderer_;

	/// <summary>
	/// 目用スプライトレンダラーコンポーネント
	/// シェーダーのパラメータ変更に使用
	/// </summary>
	private SpriteRenderer eyeSpriteRenderer_;

	/// <summary>
	/// マテリアルプロパティのブロック
	/// シェーダー側プロパティの書き換え
	/// 純粋に対象セット用
	/// </summary>
	private MaterialPropertyBlock block_;
	/// <summary>
	/// Counterpart of block_ for the eye renderer on child 0; ChangeBlinkTexture writes its
	/// _MainTex and LateUpdate applies it.
	/// </summary>
	private MaterialPropertyBlock eyeBlock_;

	/// <summary>
	/// 動かして良いかどうか
	/// </summary>
	private bool mooveable_ = true;

	/// <summary>
	/// 反応して良いかどうか
	/// </summary>
	private bool clickable_ = true;

	/// <summary>
	/// アクション種別とアニメーション種別のリンク情報
	/// </summary>
	private Dictionary<PlayerAnimationType, string> animationTrrigers = new Dictionary<PlayerAnimationType, string>
	{
		{ PlayerAnimationType.ANIM_IDLE,				"idle" },
		{ PlayerAnimationType.ANIM_IDLE_NOMOVE,			"idle_nomove" },
		{ PlayerAnimationType.ANIM_HAPPINESS,			"happiness" },
		{ PlayerAnimationType.ANIM_COMPLAIN,			"complain" },
		{ PlayerAnimationType.ANIM_COMPLAIN_1SHOT,		"complain_1shot" },
		{ PlayerAnimationType.ANIM_REFUSE,				"refuse" },
		{ PlayerAnimationType.ANIM_DRINK,				"drink" },
		{ PlayerAnimationType.ANIM_DRINK_COMPLAIN,		"drink_complain" },
		{ PlayerAnimationType.ANIM_DRINK_REFUSE,		"drink_refuse" },
		{ PlayerAnimationType.ANIM_EAT_GOOD,			"eat_good" },
		{ PlayerAnimationType.ANIM_EAT_BAD,				"eat_bad" },
		{ PlayerAnimationType.ANIM_WAVE_HAND,			"wave_hand" },
		{ PlayerAnimationType.ANIM_WAVE_HAND_JOY,		"wave_hand_joy" },
		{ PlayerAnimationType.ANIM_SLEEP,				"sleep" },
		{ PlayerAnimationType.ANIM_BALL,				"ball" },
		{ PlayerAnimationType.ANIM_BOOK,				"book" },
		{ PlayerAnimationType.ANIM_SING,				"sing" },
		{ PlayerAnimationType.ANIM_ACHIEVE,				"achieve" },
	};

	/// <summary>
	/// Name sent with RequestStartBgm when a sing command is accepted.
	/// </summary>
	private readonly string GINGLE_FILE_NAME = "commandSing";
	/// <summary>
	/// Taps left before a joyful wave; WaveHand counts it down, and ResetReactionCount refills it
	/// from GrowthDatabase.
	/// </summary>
	private int reactionCount_ = 0;

	void Awake()
	{
		// Instance decides which copy survives; any other copy destroys its own GameObject and
		// returns before any component is cached.
		if (this != SingletonMonoBehaviour<PlayerController>.Instance)
		{
			Destroy(this.gameObject);
			return;
		}

		// The timer starts full, so the first sideways step comes about MOVE_INTERVAL, 1 s, after
		// updates begin.
		this.moveTimer_ = MOVE_INTERVAL;

		this.state_ = PlayerController.ActorState.STATE_NORMAL;

		this.animator_ = this.GetComponent<Animator>();

		this.spriteRenderer_ = GetComponent<SpriteRenderer>();
		this.block_ = new MaterialPropertyBlock();
		// Reading the renderer's current block first keeps values already set on it; LateUpdate
		// writes the block back every frame, so anything not copied here would be replaced.
		this.spriteRenderer_.GetPropertyBlock(block_);

		// The eye renderer must be child 0; ResetAnimation starts at index 1, which leaves it in
		// place, and SetBlinkable toggles this same child.
		this.eyeSpriteRenderer_ = this.transform.GetChild(0).GetComponent<SpriteRenderer>();
		this.eyeBlock_ = new MaterialPropertyBlock();
		this.eyeSpriteRenderer_.GetPropertyBlock(eyeBlock_);
	}

	void Start()
	{
		SingletonMonoBehaviour<GameController>.Instance.registerPlayer(this.gameObject);
		// The scene placement becomes the rest position here, and oldPosition_ starts from the
		// same point.
		defaultPos_ = this.transform.localPosition;
		oldPosition_ = this.transform.localPosition;
		// Loads the number of taps before a joyful wave, see WaveHand.
		ResetReactionCount();

		// キャラクターのアルファ指定
		// (キャラ選択画面からやって来た場合はフェードインさせるため、0にしておく)
		SetPlayerAlpha(0.0f);
	}

	void Update()
	{
		// Only STATE_NORMAL has a case; in it Move runs every frame and checks the movable flag
		// itself.
		switch( this.state_ )
		{
		case PlayerController.ActorState.STATE_NORMAL:
			Move();
			break;
		}
	}

	/// <summary>
	/// シェーダーのパラメータをセットする
	/// </summary>
	void LateUpdate()
	{
		// Both blocks are pushed every frame, so a texture change made in ChangeCostume or
		// ChangeBlinkTexture shows at the end of the frame in which it was made.
		this.spriteRenderer_.SetPropertyBlock(block_);
		this.eyeSpriteRenderer_.SetPropertyBlock(eyeBlock_);
	}

	private void SetPlayerAlpha(float alpha)
	{
		// The true argument includes inactive children, so icons and the eye sprite already carry
		// this alpha when they are shown later.
		SpriteRenderer[] srs = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
		foreach (SpriteRenderer sr in srs)
		{
			Color tmpColor = sr.color;
			tmpColor.a = alpha;
			sr.color = tmpColor;
		}

		// メッセージシールの透明度を再指定
		// 再指定の理由は、親のSetActive(true)で再度見えてしまうため
		// メッセージシールの出現タイミングは、初期表示と親閉鎖、シーンスワップ
		if (SingletonMonoBehaviour<GameController>.Instance.IsGameOver())
		{
			// The letter is looked up only during game over; if no object is tagged Letter,
			// nothing is sent.
			GameObject letter = GameObject.FindWithTag("Letter");
			if (letter)
			{
				letter.SendMessage("SetPlayerAlpha", alpha);
			}
		}
	}

	/// <summary>
	/// 動いていいかどうか
	/// </summary>
	/// <returns>The move.</returns>
	private bool CanMove()
	{
		return this.mooveable_;
	}

	private bool CanClick()
	{
		return this.clickable_;
	}

	/// <summary>
	/// 体験部分タッチ時の動作
	/// </summary>
	public void OnClick()
	{
		// While clickable_ is false, taps are ignored outright; among PlayAction's cases only
		// ACT_DEFAULT and ACT_WAVE_HAND set it back.
		if (!CanClick())
		{
			return;
		}

		oldPosition_ = this.transform.localPosition;
		Vector3 nowPos = oldPosition_;
		// The tap raises the character by MOVEMENT_Y, 20 units, and EndReaction drops it 0.1 s
		// later. The x from before the tap is kept.
		nowPos.y = Mathf.RoundToInt(nowPos.y + MOVEMENT_Y);
		this.transform.localPosition = nowPos;

		PlayAction(PlayerController.PlayerActionType.ACT_WAVE_HAND);

		Invoke("EndReaction", 0.1f);
	}

	private void EndReaction()
	{
		// The y comes from defaultPos_ rather than from the pre-tap y. If a second tap lands
		// within 0.1 s, it stores the raised y as oldPosition_, and this line still brings the
		// character down to rest height.
		oldPosition_.y = Mathf.RoundToInt(defaultPos_.y);
		this.transform.localPosition = oldPosition_;
	}

	/// <summary>
	/// 移動処理
	/// </summary>
	private void Move()
	{
		// 動けないならスルー
		if (!CanMove())
		{
			return;
		}

		// Move returns early while not movable, so the timer stops counting then and resumes from
		// its old value when movement is allowed again.
		bool isUpdate = UpdateMoveTimer();
		if (isUpdate)
		{
			Vector2 pos = this.GetComponent<SpriteRenderer>().transform.localPosition;

			// For example, at x 60 with a factor of +1 the sum is 75, which the clamp cuts to 70;
			// with -1 the result is 45. On every step y is forced back to the rest height.
			pos.x += MOVEMENT_X * Utility.GetPlusOrMinus();
			pos.x = Mathf.Clamp(pos.x, MOVE_AREA_MIN_X, MOVE_AREA_MAX_X);
			pos.y = defaultPos_.y;

			SetPosition(pos);
		}
	}

	/// <summary>
	/// 移動タイマー更新
	/// </summary>
	private bool UpdateMoveTimer()
	{
		// Time left below zero is dropped when the timer refills, so steps come a little more than
		// 1 s apart. With 0.3 s frames the timer reads 0.7, 0.4, 0.1 and then -0.2, firing on the
		// fourth frame, 1.2 s in.
		this.moveTimer_ -= Time.deltaTime;
		if (this.moveTimer_ < 0.0f)
		{
			this.moveTimer_ = MOVE_INTERVAL;
			return true;
		}

		return false;
	}

	/// <summary>
	/// 座標変更
	/// </summary>
	/// <param name="pos"></param>
	private void SetPosition(Vector2 pos)
	{
		// Rounding keeps the sprite on whole-unit positions; assigning a Vector2 to localPosition
		// sets z to 0.
		pos.x = Mathf.RoundToInt(pos.x);
		pos.y = Mathf.RoundToInt(pos.y);
		this.GetComponent<SpriteRenderer>().transform.localPosition = pos;
	}

	/// <summary>
	/// アニメーション変更
	/// </summary>
	/// <param name="type">Animator のトリガー</param>
	private void PlayAnimation(PlayerController.PlayerAnimationType type)
	{
		// The range check guards the dictionary lookup, which has an entry for every value from
		// ANIM_IDLE to ANIM_ACHIEVE; ANIM_TYPE_MAX or an out-of-range cast returns without setting
		// a trigger.
		if( type < 0 || type >= PlayerAnimationType.ANIM_TYPE_MAX )
		{
			return;
		}

		string typeTag = this.animationTrrigers[type];
		// A trigger stays set until a transition consumes it, so the Animator controller decides
		// when the visible animation actually changes.
		this.animator_.SetTrigger(typeTag);
	}

	/// <summary>
	/// プレイヤー用表情エモートの再生
	/// </summary>
	public void PlayEmotion(EmoteIconType type, float lifeTime = -1.0f)
	{
		// Types that are out of range, or that the inspector array has no slot for, are ignored
		// without a log.
		if( type < 0 || type >= EmoteIconType.EMOTE_TYPE_MAX )
		{
			return;
		}

		int etype = (int)type;

		if( this.emoteIcons_.Length <= etype )
		{
			return;
		}

		// The copy spawns at the prefab's own world position with no rotation and no parent
		// argument; the alpha is passed on so the icon matches the character's current fade.
		GameObject icon = Instantiate( this.emoteIcons_[etype], emoteIcons_[etype].transform.position, Quaternion.identity ) as GameObject;
		icon.SendMessage( "RegisterChild", GetPlayerAlpha() );
		icon.SendMessage( "SetPlayerAlpha", GetPlayerAlpha() );

		// The default of -1 leaves the icon's own lifetime alone; only a positive value, such as
		// the 2.4 s from ACT_COMPLAIN_1SHOT, is sent on.
		if( 0.0f < lifeTime )
		{
			icon.SendMessage( "SetLifeTime", lifeTime );
		}
	}

	/// <summary>
	/// プレイヤー用アイテム表情エモートの再生
	/// </summary>
	private void PlayFood(ItemIconType type, bool isSuccess)
	{
		// Accepts only ITEM_MILK through ITEM_SPECIAL_ELIZA; the ball and every later item go
		// through PlayItem.
		if( type < 0 || type >= PlayerController.ItemIconType.ITEM_BALL )
		{
			return;
		}

		int etype = (int)type;

		if( this.itemIcons_.Length <= etype )
		{
			return;
		}

		GameObject icon = Instantiate (this.itemIcons_[etype], this.itemIcons_[etype].transform.position, Quaternion.identity ) as GameObject;
		// isSuccess is false only for ITEM_SPECIAL_ELIZA in the special-meal draw; the message
		// name is used exactly as the receiving script defines it.
		icon.SendMessage ( "SetSeccess", isSuccess );
		icon.SendMessage ( "SetPlayerAlpha", GetPlayerAlpha() );

		// Each special meal passes the same command name that EatSpecial looked up in
		// GrowthDatabase; milk and snack send nothing more.
		switch (type) {
		case PlayerController.ItemIconType.ITEM_SPECIAL_NERO:
			icon.SendMessage ( "OverWriteIdentify", "SPECIAL_NERO" );
			break;
		case PlayerController.ItemIconType.ITEM_SPECIAL_TAMAMO:
			icon.SendMessage ( "OverWriteIdentify", "SPECIAL_TAMAMO" );
			break;
		case PlayerController.ItemIconType.ITEM_SPECIAL_ELIZA:
			icon.SendMessage ( "OverWriteIdentify", "SPECIAL_ELIZA" );
			break;
		}
	}

	/// <summary>
	/// プレイヤー用アイテム表情エモートの再生(重ねて再生時)
	/// </summary>
	private void PlayItem(ItemIconType type)
	{
		// Accepts only ITEM_BALL through ITEM_DIAPER, the remaining part of the range that
		// PlayFood does not take.
		if( type < ItemIconType.ITEM_BALL || type >= PlayerController.ItemIconType.ITEM_TYPE_MAX )
		{
			return;
		}

		int etype = (int)type;

		if( this.itemIcons_.Length <= etype )
		{
			return;
		}

		GameObject icon = Instantiate( this.itemIcons_[etype], this.itemIcons_[etype].transform.position, Quaternion.identity ) as GameObject;
		icon.SendMessage( "RegisterChild", GetPlayerAlpha() );
		icon.SendMessage( "SetPlayerAlpha", GetPlayerAlpha() );
	}

	/// <summary>
	/// アニメーション上書き可能か？
	/// おねむ中のみ不可
	/// </summary>
	/// <returns></returns>
	private bool CanOverWriteAnimation()
	{
		// Compares the current state on layer 0 with the sleep state by name hash. While that
		// state plays, PlayAction returns before clearing icons or flags, so the flags keep their
		// earlier values.
		if (this.animator_.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("baby_m_base_sleep"))
		{
			Debug.LogWarning("[CanOverWriteAnimation] I'm sleeping now.");
			return false;
		}

		return true;
	}

	/// <summary>
	/// 動きの変更
	/// ・Time.Timescale(0f) 停止処理を廃止
	/// ・なでたときと表情被りアニメ再処理が発生したら、上書き処理は行わない
	/// </summary>
	/// <param name="type">行動種別</param>
	private void PlayAction( PlayerActionType type )
	{
		if (!CanOverWriteAnimation())
		{
			return;
		}

		// Every accepted action first destroys the icons under the character and any costume
		// background left by an earlier action.
		ResetAnimation();
		
		// Both flags are cleared before the switch, and cases that set neither leave the character
		// still and untappable until a later action, WakeUp or ResetGame restores them. A tap
		// therefore stops the wandering, because ACT_WAVE_HAND restores only clickable_.
		SetMoveable( false );	// 移動停止
		SetClickable( false );	// クリック停止

		// 行動の種類別
		switch( type )
		{
		case PlayerController.PlayerActionType.ACT_DEFAULT:		// default
			{
				SetMoveable( true );	// 移動許可
				SetClickable( true );	// クリック実行
				PlayAnimation( PlayerController.PlayerAnimationType.ANIM_IDLE );
			}
			break;

		case PlayerController.PlayerActionType.ACT_HAPPINESS:	// 喜び
			{
				PlayAnimation( PlayerController.PlayerAnimationType.ANIM_HAPPINESS );
				PlayEmotion( PlayerController.EmoteIconType.EMOTE_HAPPINESS );
				MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_SE_CONTROLLER), "PlayMasterVoiceSe",
					SeController.SeType.SE_BABY_VOICE_JOY);
			}
			break;

		case PlayerController.PlayerActionType.ACT_GOOD_FEEL:	// 喜び＋♪
			{
				PlayAnimation( PlayerController.PlayerAnimationType.ANIM_HAPPINESS );
				PlayEmotion( PlayerController.EmoteIconType.EMOTE_HAPPINESS );
				PlayEmotion( PlayerController.EmoteIconType.EMOTE_TWINKLE );
				MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_SE_CONTROLLER), "PlayMasterVoiceSe",
					SeController.SeType.SE_BABY_VOICE_JOY);
			}
			break;

		case PlayerController.PlayerActionType.ACT_COMPLAIN:	// 不満
			{
				SetMoveable( true );	// 移動許可
				PlayAnimation( PlayerController.PlayerAnimationType.ANIM_COMPLAIN );
				PlayEmotion( PlayerController.EmoteIconType.EMOTE_COMPLAIN );
			}
			break;

		case PlayerController.PlayerActionType.ACT_COMPLAIN_1SHOT:	// 不満1回きりver.
			{
				PlayAnimation( PlayerController.PlayerAnimationType.ANIM_COMPLAIN_1SHOT );
				PlayEmotion( PlayerController.EmoteIconType.EMOTE_COMPLAIN, 2.4f );
			}
			break;

		case PlayerController.PlayerActionType.ACT_REFUSE:		// 拒否
			{
				PlayRefuse();
			}
			break;

		// Only the calling emote is shown; the Animator keeps playing whatever it was already
		// playing.
		case PlayerController.PlayerActionType.ACT_CALLING:		// 呼ばれる
			{
				SetMoveable( true );	// 移動許可
				PlayEmotion( PlayerController.EmoteIconType.EMOTE_CALLING );
			}
			break;

		case PlayerController.PlayerActionType.ACT_CALLING_WITH_COMPLAIN:	// 不満と一緒に呼ばれる
			{
				SetMoveable( true );	// 移動許可
				PlayAnimation( PlayerController.PlayerAnimationType.ANIM_COMPLAIN );
				PlayEmotion( PlayerController.EmoteIconType.EMOTE_CALLING );
			}
			break;

		case PlayerController.PlayerActionType.ACT_SICK:		// 病気
			{
				SetMoveable( true );	// 移動許可
				PlayAnimation( PlayerController.PlayerAnimationType.ANIM_COMPLAIN );
				PlayEmotion( PlayerController.EmoteIconType.EMOTE_SICK );
			}
			break;

		case PlayerController.PlayerActionType.ACT_CURE:		// 治療
			{
				CareCure();
			}
			break;

		case PlayerController.PlayerActionType.ACT_DRINK_MILK:	// ミルク飲む
			{
				DrinkMilk();
			}
			break;

		case PlayerController.PlayerActionType.ACT_EAT_SNACK:	// おやつ食う
			{
				EatSnack();
			}
			break;

		case PlayerController.PlayerActionType.ACT_EAT_SPECIAL:	// スペシャル飯
			{
				EatSpecial();
			}
			break;

		case PlayerController.PlayerActionType.ACT_PLAY_BALL:	// ボールで遊ぶ
			{
				PlayBall();
			}
			break;

		case PlayerController.PlayerActionType.ACT_READ_BOOK:	// 本を読む
			{
				PlayBook();
			}
			break;

		case PlayerController.PlayerActionType.ACT_SING:
			{
				PlaySing();
			}
			break;

		case PlayerController.PlayerActionType.ACT_SLEEP:
			{
				PlaySleep();
			}
			break;

		case PlayerController.PlayerActionType.ACT_DIAPER:
			{
				CareDiaper();
			}
			break;

		case PlayerController.PlayerActionType.ACT_ACHIEVE:
			{
				AchieveCostume();
			}
			break;

		case PlayerController.PlayerActionType.ACT_WAVE_HAND:
			{
				WaveHand();
			}
			break;

		// ACT_TYPE_MAX and any other unhandled value reach this point after the flags were cleared
		// and the icons destroyed, so the character stays frozen.
		default:
			{

			}
			break;
		}
	}

	private void ResetAnimation()
	{
		// Starts at index 1 so that child 0, the eye sprite, survives; every other child is sent
		// DestroyObjectDirect.
		for (int index = 1; index < gameObject.transform.childCount; ++index)
		{
			gameObject.transform.GetChild(index).SendMessage("DestroyObjectDirect");
		}

		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_CHARACTER_BACKGROUND), "DestroyCostumeGetBackground");
	}

	private void ResetPosition()
	{
		// Restores the full rest position, x included, whereas Move and EndReaction reset only y.
		transform.localPosition = defaultPos_;
	}

	private void SetPerformPosition()
	{
		// Only the achieve performances, in AchieveCostume and in DebugPlayAction, move the
		// character here.
		transform.localPosition = costumeGetPos_;
	}

	/// <summary>
	/// 現在の自分のアルファ値を取得
	/// </summary>
	/// <returns></returns>
	public float GetPlayerAlpha()
	{
		// Reads only the root renderer; SetPlayerAlpha gives every child the same alpha, so this
		// value stands for all of them.
		return gameObject.GetComponent<SpriteRenderer>().color.a;
	}

	/// <summary>
	/// キャラクターの着せ替え
	/// </summary>
	/// <param name="charaId"></param>
	private void ChangeCostume(Define.CharaId charaId)
	{
		// 渡されたキャラクターIDから着ぐるみIDを取得
		string costumeId = SingletonMonoBehaviour<GrowthDatabase>.Instance.GetCostumeId(charaId);

		// スプライトの切り替え
		Texture2D costumeTex = Resources.Load(costumeId) as Texture2D;
		// When the texture is missing, nothing changes: the body block, the eye texture and the
		// SetCharaId message are all skipped.
		if (costumeTex == null)
		{
			Debug.LogError ("[ChangeCostume] costume texture is not found. id -> " + charaId.ToString ());
			return;
		}
		// The texture lands in block_ and reaches the renderer at the next LateUpdate.
		block_.SetTexture(idMainTex, costumeTex);
		ChangeBlinkTexture(charaId);

		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "SetCharaId", charaId);
	}

	private void ChangeBlinkTexture(Define.CharaId id)
	{
		// The blink sheet is chosen only by Define.IsMaleCharacter, and the result goes into
		// eyeBlock_ for LateUpdate to apply.
		string blinkId = Define.IsMaleCharacter (id) ? "baby_m_p_blink" : "baby_f_p_blink";
		Texture2D blinkTex = Resources.Load(blinkId) as Texture2D;
		eyeBlock_.SetTexture(idMainTex, blinkTex);
	}

	// MEMO:おめめ瞬きはオプション要素のため、オフ可能にしておく
	private void SetBlinkable(bool flag)
	{
		// Deactivating child 0 hides the eye overlay, while LateUpdate keeps applying its property
		// block.
		gameObject.transform.GetChild(0).gameObject.SetActive(flag);
	}

	private void PlayRefuse()
	{
		// Used by ACT_REFUSE and by every status check that says no; it plays the refuse trigger
		// and voice but leaves both flags cleared.
		PlayAnimation( PlayerController.PlayerAnimationType.ANIM_REFUSE );
		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_SE_CONTROLLER), "PlayMasterVoiceSe",
			SeController.SeType.SE_BABY_VOICE_REFUSE);
	}

	/// <summary>
	/// 「ミルクを飲む」アクション
	/// </summary>
	private void DrinkMilk()
	{
		// At maximum satiety the milk becomes a refusal, and the position is not reset.
		PlayerStatusManager playerStatusManager = gameObject.GetComponent<PlayerStatusManager>();

		if (playerStatusManager.IsStatusMax(PlayerStatusManager.PlayerStatusType.TYPE_SATIETY))
		{
			PlayRefuse();
			return;
		}

		ResetPosition();

		// The state is read before the new trigger is set, so it reflects what was showing when
		// the command arrived. A complain_1 or complain_2 state picks drink_complain, a refuse
		// state picks drink_refuse, and anything else picks plain drink.
		AnimatorStateInfo currentAnimatorStateInfo = this.animator_.GetCurrentAnimatorStateInfo(0);

		if (currentAnimatorStateInfo.shortNameHash == Animator.StringToHash("complain_1") ||
		    currentAnimatorStateInfo.shortNameHash == Animator.StringToHash("complain_2"))
		{
			PlayAnimation( PlayerController.PlayerAnimationType.ANIM_DRINK_COMPLAIN );
		}
		else if (currentAnimatorStateInfo.shortNameHash == Animator.StringToHash("refuse"))
		{
			PlayAnimation( PlayerController.PlayerAnimationType.ANIM_DRINK_REFUSE );
		}
		else
		{
			PlayAnimation( PlayerController.PlayerAnimationType.ANIM_DRINK );
		}

		PlayFood( PlayerController.ItemIconType.ITEM_MILK, true );    // food
	}

	/// <summary>
	/// おやつ食べる
	/// </summary>
	private void EatSnack()
	{
		// Snacks are gated on the feel status rather than on satiety, the same way as ball and
		// book.
		PlayerStatusManager playerStatusManager = gameObject.GetComponent<PlayerStatusManager>();

		if (playerStatusManager.IsStatusMax(PlayerStatusManager.PlayerStatusType.TYPE_FEEL))
		{
			PlayRefuse();
			return;
		}

		ResetPosition();
		PlayAnimation( PlayerController.PlayerAnimationType.ANIM_EAT_GOOD );

		PlayFood ( PlayerController.ItemIconType.ITEM_SNACK, true );    // food
	}

	/// <summary>
	/// 特殊飯
	/// </summary>
	private void EatSpecial()
	{
		PlayerStatusManager playerStatusManager = gameObject.GetComponent<PlayerStatusManager>();
		
		if (playerStatusManager.IsStatusMax(PlayerStatusManager.PlayerStatusType.TYPE_SATIETY))
		{
			PlayRefuse();
			return;
		}

		ResetPosition();

		// Each special meal's probability comes from GrowthDatabase, and the three are stacked
		// into cumulative bounds.
		var infoNero = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindCommandInfo("SPECIAL_NERO");
		var infoTamamo = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindCommandInfo("SPECIAL_TAMAMO");
		var infoEliza = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindCommandInfo("SPECIAL_ELIZA");

		int probNero = infoNero.GetProbabilityValue();
		int probTamamo = probNero + infoTamamo.GetProbabilityValue();
		int probEliza = probTamamo + infoEliza.GetProbabilityValue();

		// For example, values of 50, 30 and 20 give bounds of 50, 80 and 100; a draw of 65 is not
		// below 50 but is below 80, so TAMAMO plays. If the three sum to less than 100, draws at
		// or above probEliza reach the error log and no food is shown.
		int rndProb = UnityEngine.Random.Range (0, 100);
		if (rndProb < probNero) {
			PlayAnimation (PlayerController.PlayerAnimationType.ANIM_EAT_GOOD);
			PlayFood (PlayerController.ItemIconType.ITEM_SPECIAL_NERO, true);
		} else if (rndProb >= probNero && rndProb < probTamamo) {
			PlayAnimation (PlayerController.PlayerAnimationType.ANIM_EAT_GOOD);
			PlayFood (PlayerController.ItemIconType.ITEM_SPECIAL_TAMAMO, true);
		} else if (rndProb >= probTamamo && rndProb < probEliza) {
			PlayAnimation (PlayerController.PlayerAnimationType.ANIM_EAT_BAD);
			PlayFood (PlayerController.ItemIconType.ITEM_SPECIAL_ELIZA, false);
		} else {
			Debug.LogError ("unknown food.");
		}

		// 一度食べさせたら、使用不可
		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "SetCookable", false);
	}

	/// <summary>
	/// おやすみ
	/// </summary>
	private void PlaySleep()
	{
		// There are three outcomes. If already sleeping, the sleep visuals play. If only sleepy,
		// PlayerStatusManager is asked to raise the sleeping condition and nothing plays here.
		// Otherwise the command is refused.
		if (SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsSleeping())
		{
			ResetPosition();
			PlayAnimation( PlayerController.PlayerAnimationType.ANIM_SLEEP );
			PlayEmotion( PlayerController.EmoteIconType.EMOTE_SLEEP );
			PlayItem( PlayerController.ItemIconType.ITEM_COVERLET ); // 毛布
		}
		else if (SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsSleepy())
		{
			MessageSender.SendWithObject(SingletonMonoBehaviour<PlayerStatusManager>.Instance.gameObject, "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_SLEEPING, true);
		}
		else
		{
			PlayRefuse();
			return;
		}
	}

	/// <summary>
	/// ボールで遊ぶ
	/// </summary>
	private void PlayBall()
	{
		PlayerStatusManager playerStatusManager = gameObject.GetComponent<PlayerStatusManager>();

		if (playerStatusManager.IsStatusMax(PlayerStatusManager.PlayerStatusType.TYPE_FEEL))
		{
			PlayRefuse();
			return;
		}

		ResetPosition();

		PlayAnimation( PlayerController.PlayerAnimationType.ANIM_BALL );
		PlayItem ( PlayerController.ItemIconType.ITEM_BALL ); // ボール
	}

	/// <summary>
	/// 本を読む
	/// </summary>
	private void PlayBook()
	{
		PlayerStatusManager playerStatusManager = gameObject.GetComponent<PlayerStatusManager>();
		
		if (playerStatusManager.IsStatusMax(PlayerStatusManager.PlayerStatusType.TYPE_FEEL))
		{
			PlayRefuse();
			return;
		}

		ResetPosition();
		
		PlayAnimation( PlayerController.PlayerAnimationType.ANIM_BOOK );
		PlayItem ( PlayerController.ItemIconType.ITEM_BOOK ); // 本
	}

	/// <summary>
	/// 歌う
	/// </summary>
	private void PlaySing()
	{
		// CanSing gates the song, and SetSingable false follows at once, so later sing commands
		// are refused while CanSing stays false.
		if (SingletonMonoBehaviour<GameController>.Instance.CanSing())
		{
			ResetPosition();
			PlayAnimation( PlayerController.PlayerAnimationType.ANIM_SING );
			PlayItem ( PlayerController.ItemIconType.ITEM_NOTE ); // 音符
			MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "SetSingable", false);
			MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_BGM_CONTROLLER), "RequestStartBgm", GINGLE_FILE_NAME);
		}
		else
		{
			PlayRefuse();
			return;
		}
	}

	/// <summary>
	/// 着ぐるみ獲得
	/// </summary>
	private void AchieveCostume()
	{
		// The performance plays at costumeGetPos_, with the background created at the character's
		// alpha, and the main canvas buttons are made non-interactive.
		PlayAnimation( PlayerController.PlayerAnimationType.ANIM_ACHIEVE );
		PlayEmotion( PlayerController.EmoteIconType.EMOTE_ACHIEVE );
		SetPerformPosition();

		// 獲得後自分の持つアルファの指定
		MessageSender.Send(Define.GetTagName(Define.TagId.TAG_CHARACTER_BACKGROUND), "CreateCostumeGetBackground", GetPlayerAlpha());

		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_SE_CONTROLLER), "PlayMasterVoiceSe", SeController.SeType.SE_BABY_VOICE_JOY);
		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS), "SetAllButtonInteractive", false);
	}

	public bool IsPlayingAchieve()
	{
		// True only while layer 0 is in the achieve state itself; during a transition into it, the
		// current state is still the source state, so the result is false.
		AnimatorStateInfo currentAnimatorStateInfo = this.animator_.GetCurrentAnimatorStateInfo(0);

		if (currentAnimatorStateInfo.shortNameHash == Animator.StringToHash("baby_m_base_achieve"))
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// 治療
	/// </summary>
	private void CareCure()
	{
		// No animation trigger is set here; only the cure emote plays, and the sick condition is
		// lowered through RaiseCondition with false, sent to the player-tagged objects.
		if (SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsSick())
		{
			ResetPosition();
			PlayEmotion( PlayerController.EmoteIconType.EMOTE_CURE );
			MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_SICK, false);
		}
		else
		{
			PlayRefuse();
			return;
		}
	}

	/// <summary>
	/// おむつ変え
	/// </summary>
	private void CareDiaper()
	{
		// Follows the same pattern as curing, adding the complain animation and the diaper item
		// before the diaper condition is lowered.
		if (SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsDiaper())
		{
			ResetPosition();
			PlayAnimation( PlayerController.PlayerAnimationType.ANIM_COMPLAIN );
			PlayItem ( PlayerController.ItemIconType.ITEM_DIAPER );    // おむつ
			MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_DIAPER, false);
		}
		else
		{
			PlayRefuse();
			return;
		}
	}

	private void AddSick()
	{
		// Bypasses PlayAction, so icons are not cleared and both flags keep their values.
		PlayAnimation( PlayerController.PlayerAnimationType.ANIM_COMPLAIN );
		PlayEmotion( PlayerController.EmoteIconType.EMOTE_SICK );
	}

	private void WaveHand()
	{
		// Taps come back at once, so OnClick can chain taps, while movement stays off.
		SetClickable( true );
		bool isJoyAnime = false;

		// With a wave count of 3, taps one and two give the plain wave and touch sound, and tap
		// three gives the joy wave and voice and refills the count to 3. A count of 0 or less from
		// GrowthDatabase makes every tap joyful.
		--reactionCount_;
		if ( reactionCount_ <= 0 )
		{
			isJoyAnime = true;
			ResetReactionCount();
		}

		PlayerController.PlayerAnimationType anime = isJoyAnime ? PlayerController.PlayerAnimationType.ANIM_WAVE_HAND_JOY : PlayerController.PlayerAnimationType.ANIM_WAVE_HAND;
		PlayAnimation( anime );

		SeController.SeType mse = isJoyAnime ? SeController.SeType.SE_BABY_VOICE_JOY : SeController.SeType.SE_TOUCH_CHARACTER;
		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_SE_CONTROLLER), "PlayMasterVoiceSe", mse );
	}

	private void ResetReactionCount()
	{
		reactionCount_ = SingletonMonoBehaviour<GrowthDatabase>.Instance.GetWaveHandCount();
	}

	//
	// MessageSender
	//
	#region messages

	/// <summary>
	/// ゲームの成功時呼び出し
	/// </summary>
	void GameCreared()
	{
		// Clearing the game only hides the character; no letter is created.
		HidePlayer();
	}

	/// <summary>
	/// ゲームオーバー時呼び出し
	/// </summary>
	void GameOvered()
	{
		// メッセージシールを生成
		var prefab = Resources.Load("Letter") as GameObject;
		// The letter goes under the character's parent, so it stays visible after this object is
		// deactivated; passing false keeps its local layout rather than its world position.
		var letter = Instantiate(prefab);
		letter.transform.SetParent(gameObject.transform.parent, false);
		letter.SendMessage("SetPlayerAlpha", GetPlayerAlpha());

		HidePlayer();

		// シーンが移動しないなら、先に非表示してもOK
		if (!Define.IsActiveScene(Define.SceneId.SCENE_MAIN))
		{
			MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER_CANVAS), "SetCanvasActive", false);
		}
	}

	/// <summary>
	/// Player非可視化処理
	/// 画面上に表示されるオブジェクトを全て見えなくさせる
	/// わざとアルファ指定したのはペットロスツアー中使うから
	/// </summary>
	void HidePlayer()
	{
		// Alpha drops to zero before deactivation, so if the object is activated again it stays
		// invisible until something raises the alpha.
		SetPlayerAlpha(0.0f);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// ゲームをリセットする
	/// </summary>
	private void ResetGame()
	{
		// Returns the character to the start set up by Awake and Start: a full timer, both flags
		// on, the rest position, no icons, the idle trigger and a fresh wave count.
		this.moveTimer_ = MOVE_INTERVAL;

		this.state_ = PlayerController.ActorState.STATE_NORMAL;

		SetMoveable(true);
		SetClickable(true);
		ResetPosition();
		ResetAnimation();
		PlayAnimation(PlayerController.PlayerAnimationType.ANIM_IDLE);

		defaultPos_ = transform.localPosition;
		oldPosition_ = transform.localPosition;
		ResetReactionCount();
	}

	private void WakeUp()
	{
		// Waking after the game is cleared goes to GameClearJoy, which keeps both flags off;
		// otherwise the flags are restored and idle plays.
		if (SingletonMonoBehaviour<GameController>.Instance.IsGameClear())
		{
			GameClearJoy();
		}
		else
		{
			ResetAnimation();
			SetMoveable(true);
			SetClickable(true);
			PlayAnimation(PlayerController.PlayerAnimationType.ANIM_IDLE);
		}
	}

	private void GameClearJoy()
	{
		ResetPosition();
		ResetAnimation();

		SetMoveable(false);
		SetClickable(false);

		// Outside the main scene only the reset happens, with no animation. Inside it, the joy
		// plays only when no dialog is open and no menu is showing; otherwise idle plays.
		if (Define.IsActiveScene(Define.SceneId.SCENE_MAIN))
		{
			if (!DialogCommonData.IsDialogActive(Define.GetSceneName(Define.SceneId.SCENE_MAIN)) &&
				SingletonMonoBehaviour<MenuController>.Instance.GetCurrentMenuType() == MenuCommonData.MenuType.MENU_NONE)
			{
				MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_SE_CONTROLLER), "PlayMasterVoiceSe",
					SeController.SeType.SE_BABY_VOICE_JOY);
				PlayAnimation(PlayerController.PlayerAnimationType.ANIM_HAPPINESS);
				PlayEmotion(PlayerController.EmoteIconType.EMOTE_HAPPINESS);
				MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS), "SetAllButtonInteractive", false);
			}
			else
			{
				PlayAnimation(PlayerController.PlayerAnimationType.ANIM_IDLE);
			}
		}
	}

	private void OnFarewell()
	{
		// Freezes the character: no wandering, no taps, and the trigger for idling without moving.
		SetMoveable(false);
		SetClickable(false);
		PlayAnimation(PlayerController.PlayerAnimationType.ANIM_IDLE_NOMOVE);
	}

	#endregion

	/// <summary>
	/// 動いていいか setter
	/// </summary>
	/// <param name="flag"></param>
	private void SetMoveable(bool flag)
	{
		this.mooveable_ = flag;
	}

	/// <summary>
	/// クリック反応許可
	/// </summary>
	/// <param name="flag"></param>
	private void SetClickable(bool flag)
	{
		this.clickable_ = flag;
	}

	/// <summary>
	/// 開発用行動再生
	/// </summary>
	/// <param name="type"></param>
	private void DebugPlayAction(PlayerController.PlayerActionType type)
	{
		// Plays any action without the gates: no sleep-state guard, no satiety or feel limits, and
		// no CanSing, sick or diaper checks. ACT_CALLING adds the idle trigger, ACT_SICK has no
		// animation, and ACT_CURE and ACT_DIAPER send no RaiseCondition. ACT_DRINK_MILK always
		// plays plain drink, and ACT_WAVE_HAND skips the reaction count and sound.
		ResetAnimation();
		SetMoveable(false);
		SetClickable(false);

		switch (type)
		{
			case PlayerController.PlayerActionType.ACT_DEFAULT:
				{
					SetMoveable(true);
					SetClickable(true);
					PlayAnimation(PlayerController.PlayerAnimationType.ANIM_IDLE);
				}
				break;

			case PlayerController.PlayerActionType.ACT_HAPPINESS:
				{
					PlayAnimation(PlayerController.PlayerAnimationType.ANIM_HAPPINESS);
					PlayEmotion(PlayerController.EmoteIconType.EMOTE_HAPPINESS);
					MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_SE_CONTROLLER), "PlayMasterVoiceSe",
						SeController.SeType.SE_BABY_VOICE_JOY);
				}
				break;

			case PlayerController.PlayerActionType.ACT_GOOD_FEEL:
				{
					PlayAnimation(PlayerController.PlayerAnimationType.ANIM_HAPPINESS);
					PlayEmotion(PlayerController.EmoteIconType.EMOTE_HAPPINESS);
					PlayEmotion(PlayerController.EmoteIconType.EMOTE_TWINKLE);
					MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_SE_CONTROLLER), "PlayMasterVoiceSe",
						SeController.SeType.SE_BABY_VOICE_JOY);
				}
				break;

			case PlayerController.PlayerActionType.ACT_COMPLAIN:
				{
					SetMoveable(true);
					PlayAnimation(PlayerController.PlayerAnimationType.ANIM_COMPLAIN);
					PlayEmotion(PlayerController.EmoteIconType.EMOTE_COMPLAIN);
				}
				break;

			case PlayerController.PlayerActionType.ACT_COMPLAIN_1SHOT:
				{
					PlayAnimation(PlayerController.PlayerAnimationType.ANIM_COMPLAIN_1SHOT);
					PlayEmotion(PlayerController.EmoteIconType.EMOTE_COMPLAIN, 2.4f);
				}
				break;

			case PlayerController.PlayerActionType.ACT_REFUSE:
				{
					PlayAnimation(PlayerController.PlayerAnimationType.ANIM_REFUSE);
					MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_SE_CONTROLLER), "PlayMasterVoiceSe",
						SeController.SeType.SE_BABY_VOICE_REFUSE);
				}
				break;

			case PlayerController.PlayerActionType.ACT_CALLING:
				{
					SetMoveable(true);
					PlayAnimation(PlayerController.PlayerAnimationType.ANIM_IDLE);
					PlayEmotion(PlayerController.EmoteIconType.EMOTE_CALLING);
				}
				break;

			case PlayerController.PlayerActionType.ACT_CALLING_WITH_COMPLAIN:
				{
					SetMoveable(true);
					PlayAnimation(PlayerController.PlayerAnimationType.ANIM_COMPLAIN);
					PlayEmotion(PlayerController.EmoteIconType.EMOTE_CALLING);
				}
				break;

			case PlayerController.PlayerActionType.ACT_SICK:
				{
					SetMoveable(true);
					PlayEmotion(PlayerController.EmoteIconType.EMOTE_SICK);
				}
				break;

			case PlayerController.PlayerActionType.ACT_CURE:
				{
					ResetPosition();
					PlayEmotion(PlayerController.EmoteIconType.EMOTE_CURE);
				}
				break;

			case PlayerController.PlayerActionType.ACT_DRINK_MILK:
				{
					ResetPosition();
					PlayAnimation(PlayerController.PlayerAnimationType.ANIM_DRINK);
					PlayFood(PlayerController.ItemIconType.ITEM_MILK, true);    // food
				}
				break;

			case PlayerController.PlayerActionType.ACT_EAT_SNACK:
				{
					ResetPosition();
					PlayAnimation(PlayerController.PlayerAnimationType.ANIM_EAT_GOOD);
					PlayFood(PlayerController.ItemIconType.ITEM_SNACK, true);    // food
				}
				break;

			case PlayerController.PlayerActionType.ACT_EAT_SPECIAL:
				{
					ResetPosition();

					var infoNero = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindCommandInfo("SPECIAL_NERO");
					var infoTamamo = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindCommandInfo("SPECIAL_TAMAMO");
					var infoEliza = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindCommandInfo("SPECIAL_ELIZA");

					int probNero = infoNero.GetProbabilityValue();
					int probTamamo = probNero + infoTamamo.GetProbabilityValue();
					int probEliza = probTamamo + infoEliza.GetProbabilityValue();

					// With int arguments the upper bound is excluded, so this draw is 0 to 99.
					// The bands and the fall-through work the same way as in EatSpecial.
					int rndProb = UnityEngine.Random.Range(0, 100);
					if (rndProb < probNero)
					{
						PlayAnimation(PlayerController.PlayerAnimationType.ANIM_EAT_GOOD);
						PlayFood(PlayerController.ItemIconType.ITEM_SPECIAL_NERO, true);
					}
					else if (rndProb >= probNero && rndProb < probTamamo)
					{
						PlayAnimation(PlayerController.PlayerAnimationType.ANIM_EAT_GOOD);
						PlayFood(PlayerController.ItemIconType.ITEM_SPECIAL_TAMAMO, true);
					}
					else if (rndProb >= probTamamo && rndProb < probEliza)
					{
						PlayAnimation(PlayerController.PlayerAnimationType.ANIM_EAT_BAD);
						PlayFood(PlayerController.ItemIconType.ITEM_SPECIAL_ELIZA, false);
					}
					else
					{
						Debug.LogError("unknown food.");
					}

					MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "SetCookable", false);
				}
				break;

			case PlayerController.PlayerActionType.ACT_PLAY_BALL:
				{
					ResetPosition();
					PlayAnimation(PlayerController.PlayerAnimationType.ANIM_BALL);
					PlayItem(PlayerController.ItemIconType.ITEM_BALL);
				}
				break;

			case PlayerController.PlayerActionType.ACT_READ_BOOK:
				{
					ResetPosition();

					PlayAnimation(PlayerController.PlayerAnimationType.ANIM_BOOK);
					PlayItem(PlayerController.ItemIconType.ITEM_BOOK);
				}
				break;

			case PlayerController.PlayerActionType.ACT_SING:
				{
					ResetPosition();
					PlayAnimation(PlayerController.PlayerAnimationType.ANIM_SING);
					PlayItem(PlayerController.ItemIconType.ITEM_NOTE);
					MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "SetSingable", false);
					MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_BGM_CONTROLLER), "RequestStartBgm", GINGLE_FILE_NAME);
				}
				break;

			case PlayerController.PlayerActionType.ACT_SLEEP:
				{
					ResetPosition();
					PlayAnimation(PlayerController.PlayerAnimationType.ANIM_SLEEP);
					PlayEmotion(PlayerController.EmoteIconType.EMOTE_SLEEP);
					PlayItem(PlayerController.ItemIconType.ITEM_COVERLET);

					// The sleep visuals play whatever the status; the sleeping condition is raised
					// only when the character is already sleepy.
					if (SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsSleepy())
					{
						MessageSender.SendWithObject(SingletonMonoBehaviour<PlayerStatusManager>.Instance.gameObject, "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_SLEEPING, true);
					}
				}
				break;

			case PlayerController.PlayerActionType.ACT_DIAPER:
				{
					ResetPosition();
					PlayAnimation(PlayerController.PlayerAnimationType.ANIM_COMPLAIN);
					PlayItem(PlayerController.ItemIconType.ITEM_DIAPER);    // おむつ
				}
				break;

			case PlayerController.PlayerActionType.ACT_ACHIEVE:
				{
					PlayAnimation(PlayerController.PlayerAnimationType.ANIM_ACHIEVE);
					PlayEmotion(PlayerController.EmoteIconType.EMOTE_ACHIEVE);
					SetPerformPosition();

					MessageSender.Send(Define.GetTagName(Define.TagId.TAG_CHARACTER_BACKGROUND), "CreateCostumeGetBackground", GetPlayerAlpha());
					MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_SE_CONTROLLER), "PlayMasterVoiceSe", SeController.SeType.SE_BABY_VOICE_JOY);
					MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS), "SetAllButtonInteractive", false);
				}
				break;

			case PlayerController.PlayerActionType.ACT_WAVE_HAND:
				{
					SetClickable(true);
					PlayAnimation(PlayerController.PlayerAnimationType.ANIM_WAVE_HAND);
				}
				break;

			default:
				{
				}
				break;
		}
	}
}
