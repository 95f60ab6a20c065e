/*
 * Fills a status panel with the current character's picture and five labelled values: weight,
 * elapsed play time, strength, intelligence and magic. Awake finds the time observer and maps each
 * parameter type to its child panel. Start then writes the localized labels, the weight unit and
 * every value. Update rewrites only the time value whenever the observer's seconds value changes,
 * while the other values are read from saved player status each time SetParameterValue runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ParameterAreaController : MonoBehaviour
{
	public enum ParameterType
	{
		NONE = -1,
		WEIGHT,
		TIME,
		STRENGTH,
		INTELLIGENCE,
		MAGIC,
		MAX
	}

	/// <summary>
	/// Keys into TextDatabaseSystem for each label. Only the five real types have an entry, and the
	/// Start loop passes exactly those.
	/// </summary>
	readonly Dictionary<ParameterType, string> PARAMTER_LABEL_TEXT_LIST = new Dictionary<ParameterType, string>
	{
		{ ParameterType.WEIGHT,			"SYS_master_parameter_weight"			},
		{ ParameterType.TIME,			"SYS_master_parameter_time"				},
		{ ParameterType.STRENGTH,		"SYS_master_parameter_strength"			},
		{ ParameterType.INTELLIGENCE,	"SYS_master_parameter_intelligence"		},
		{ ParameterType.MAGIC,			"SYS_master_parameter_magic"			}
	};

	readonly string CHARA_TEXTURE_OBJECT_NAME = "AreaChara/ImgChara";
	readonly string PARAMETER_UPPER_OBJECT_NAME_COMMON = "AreaInfo/AreaInfoUpper/ItemInfo_";
	readonly string PARAMETER_LOWER_OBJECT_NAME_COMMON = "AreaInfo/AreaInfoLower/ItemInfo_";
	readonly string PARAMETER_LABEL_OBJECT_NAME = "AreaParam/BgParam/LabelParam";
	readonly string PARAMETER_VALUE_OBJECT_NAME = "AreaLabelNum/LabelNum";
	readonly string KILO_LABEL_OBJECT_NAME = "AreaLabelNum/LabelKg";

	readonly string WEIGHT_NAME = "Weight";

	readonly string COLON_TEXT_ID = "SYS_common_colon";
	readonly string WEIGHT_UNIT_TEXT_ID = "SYS_master_parameter_weight_unit";

	Dictionary<ParameterType, GameObject> parameterObjectList_;

	DateTimeObserber timeObserber_;
	PlayerStatusManager.PlayerStatus playerStatus_;
	/// <summary>
	/// Last seconds value shown; Update compares against it so the time text is not rewritten every
	/// frame.
	/// </summary>
	int second_;
	string colonText_;

	protected void Start()
	{
		colonText_ = TextDatabaseSystem.Instance.GetText(COLON_TEXT_ID);

		SetMasterTexture(PlayerStatusManager.Instance.GetCurrentCharaId());

		for (int i = 0; i < (int)ParameterType.MAX; ++i)
		{
			ParameterType paramType = (ParameterType)i;
			SetParameterLabelText(paramType);
			SetParameterValue(paramType);
		}

		SetWeightUnitText();
	}

	protected void Update()
	{
		// second_ starts at 0, so the first differing seconds value after Start triggers a
		// refresh.
		if (second_ != timeObserber_.GetSecondsFromGameStart())
		{
			SetParameterValue(ParameterType.TIME);
			second_ = timeObserber_.GetSecondsFromGameStart();
		}
	}

	protected void Awake()
	{
		RegisterGameObjects();
	}

	protected void RegisterGameObjects()
	{
		timeObserber_ = FindObjectOfType<DateTimeObserber>();

		RegisterParameterObjects();
	}

	void RegisterParameterObjects()
	{
		parameterObjectList_ = new Dictionary<ParameterType, GameObject>();

		// Child panel numbers run on from the upper group into the lower group. WEIGHT and TIME
		// become AreaInfoUpper/ItemInfo_1 and _2, and STRENGTH, INTELLIGENCE and MAGIC become
		// AreaInfoLower/ItemInfo_3 to _5.
		for (int i = 0; i < (int)ParameterType.MAX; ++i)
		{
			string objectName = string.Empty;
			ParameterType type = (ParameterType)i;

			switch (type)
			{
				case ParameterType.WEIGHT:
				case ParameterType.TIME:
				{
					objectName = PARAMETER_UPPER_OBJECT_NAME_COMMON + (i + 1);
					break;
				}
				case ParameterType.STRENGTH:
				case ParameterType.INTELLIGENCE:
				case ParameterType.MAGIC:
				{
					objectName = PARAMETER_LOWER_OBJECT_NAME_COMMON + (i + 1);
					break;
				}
			}

			// Every such child must exist, because a null result from Find makes the gameObject
			// access throw.
			parameterObjectList_.Add(type, transform.Find(objectName).gameObject);
		}
	}

	void SetMasterTexture(Define.CharaId charaId)
	{
		GameObject charaTextureObject = transform.Find(CHARA_TEXTURE_OBJECT_NAME).gameObject;
		Image image = charaTextureObject.GetComponent<Image>();
		// The sprite path for the character id comes from MenuCommonData and is loaded from
		// Resources.
		image.sprite = Resources.Load<Sprite>(MenuCommonData.GetCharaSpriteFilename(charaId));
	}

	void SetParameterLabelText(ParameterType type)
	{
		GameObject paramLabelObject = parameterObjectList_[type].transform.Find(PARAMETER_LABEL_OBJECT_NAME).gameObject;
		paramLabelObject.GetComponent<Text>().text = TextDatabaseSystem.Instance.GetText(PARAMTER_LABEL_TEXT_LIST[type]);
	}

	void SetWeightUnitText()
	{
		GameObject kiloLabelObject = parameterObjectList_[ParameterType.WEIGHT].transform.Find(KILO_LABEL_OBJECT_NAME).gameObject;
		kiloLabelObject.GetComponent<Text>().text = TextDatabaseSystem.Instance.GetText(WEIGHT_UNIT_TEXT_ID);
	}

	public void SetParameterValue(ParameterType type)
	{
		// Reloaded from save data on every call, even for TIME, so displayed values follow the
		// stored status rather than a cached copy.
		playerStatus_ = SaveData.GetClass<PlayerStatusManager.PlayerStatus>("PlayerStatus", new PlayerStatusManager.PlayerStatus());
		string valueText = string.Empty;
		switch (type)
		{
			case ParameterType.WEIGHT:
			{
				// One decimal place, so 12.34 shows as 12.3.
				valueText = playerStatus_.weight_.ToString("F1");
				break;
			}
			case ParameterType.TIME:
			{
				string hour = timeObserber_.GetHoursFromGameStart().ToString("00");
				string minutes = timeObserber_.GetMinutesFromGameStart().ToString("00");
				string seconds = timeObserber_.GetSecondsFromGameStart().ToString("00");
				// Example: 1 hour, 5 minutes and 9 seconds gives 01, 05 and 09 joined by the
				// localized colon. Values above two digits are not cut.
				valueText = hour + colonText_ + minutes + colonText_ + seconds;
				break;
			}
			case ParameterType.STRENGTH:
			{
				valueText = playerStatus_.strength_.ToString();
				break;
			}
			case ParameterType.INTELLIGENCE:
			{
				valueText = playerStatus_.intelligence_.ToString();
				break;
			}
			case ParameterType.MAGIC:
			{
				valueText = playerStatus_.magic_.ToString();
				break;
			}
		}

		SetParameterValueText(type, valueText);
	}

	void SetParameterValueText(ParameterType type, string valueText)
	{
		string objectName = PARAMETER_VALUE_OBJECT_NAME;
		if (type == ParameterType.WEIGHT)
		{
			// The weight value sits in a differently named child, AreaLabelNum/LabelNumWeight.
			objectName += WEIGHT_NAME;
		}

		GameObject valueObject = parameterObjectList_[type].transform.Find(objectName).gameObject;
		valueObject.GetComponent<Text>().text = valueText;
	}
}
