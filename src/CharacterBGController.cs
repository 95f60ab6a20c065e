/*
 * Shows the player's background sprite chosen by gender, tints it while the player is sleeping and
 * gives it the player's alpha; it can also add and remove a separate costume-get background.
 */
using System;
using UnityEngine;

public class CharacterBGController : MonoBehaviour
{
    private readonly String MALE_BG_NAME = "bg_01";
    private readonly String FEMALE_BG_NAME = "bg_02";
    private readonly Color DEFAULT_COLOR = new Color(1, 1, 1);
    /// <summary>
    /// Blue-grey tint used while the player is sleeping.
    /// </summary>
    private readonly Color SLEEPING_COLOR = new Color(150f / 255f, 165f / 255f, 195f / 255f);

    private SpriteRenderer spriteRenderer_;

    public GameObject cosGetBgPrefab_;
    private GameObject cosGetBgHandler_;

	// Use this for initialization
	void Start ()
    {
        spriteRenderer_ = GetComponent<SpriteRenderer>();
        // Needs spriteRenderer_ set on the line above, because ChangeBackground sets its sprite.
        ChangeBackground(GameController.Instance.GetPlayerGender());
    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    private void ChangeBackground(PlayerStatusManager.Gender gender)
    {
        // Any gender other than GENDER_MALE gets the second background.
        var bgName = (gender == PlayerStatusManager.Gender.GENDER_MALE) ? MALE_BG_NAME : FEMALE_BG_NAME;
        Sprite sprite = Resources.Load<Sprite>(bgName);
        spriteRenderer_.sprite = sprite;

        // 身支度中かどうかで背景の色を変更
        if (PlayerStatusManager.Instance != null)
        {
            bool isSleeping = PlayerStatusManager.Instance.IsSleeping();
            ChangeSleepingColor(isSleeping);
        }

        // Frees assets no longer referenced, such as a previously shown background sprite.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 主人公の背景を身支度中の色に変更する関数
    /// CharacterBGControllerのみでは身支度中かどうか分からない。
    /// 身支度中かどうかはPlayerStatusManagerで分かるので、適切なタイミングで
    /// この関数を呼ぶ必要がある
    /// </summary>
    /// <param name="isTurnOff"> true:身支度中の色　false:通常の色</param>
    private void ChangeSleepingColor(bool isTurnOff)
    {
        if (spriteRenderer_ != null)
        {
            spriteRenderer_.color = (isTurnOff) ? SLEEPING_COLOR : DEFAULT_COLOR;

            // たまに「Item not found in list: isNormalClothes.」エラーが出る
            // これでうまく行く確証はないが、仕方ないので
            if (PlayerController.Instance != null)
            {
                // Only the alpha is taken from the player; the tint chosen above stays, so the
                // background fades with the player.
                float playerAlpha = PlayerController.Instance.GetPlayerAlpha();
                Color tmpColor = spriteRenderer_.color;
                tmpColor.a = playerAlpha;
                spriteRenderer_.color = tmpColor;
            }
        }
    }

    /// <summary>
    /// 衣装入手確認モードで、アイコン下部に表示させる用の
    /// 白い背景を作成
    /// </summary>
    private void CreateCostumeGetBackground(float alpha)
    {
        cosGetBgHandler_ = Instantiate(cosGetBgPrefab_);
        // Parented under the hierarchy root with worldPositionStays false, so it keeps its
        // prefab-local placement.
        cosGetBgHandler_.transform.SetParent(transform.root, false);
        var spRenderer = cosGetBgHandler_.GetComponent<SpriteRenderer>();
        var color = spRenderer.color;
        color.a = alpha;
        spRenderer.color = color;
    }

    private void DestroyCostumeGetBackground()
    {
        // The null check and reset let this run safely when nothing was created or it was already
        // removed.
        if (cosGetBgHandler_ != null)
        {
            Destroy(cosGetBgHandler_);
            cosGetBgHandler_ = null;
        }
    }
}
