/*
 * Drives a panel of four child areas: Awake finds each area by its name under this object and
 * caches it by SwitchObjectType, and the public setters then write into those cached areas. The
 * costume-count area holds a numerator, a slash and a denominator label; Start fills the slash
 * from TextDatabaseSystem, and callers set the two numbers. Unity runs Awake before Start, so the
 * cache exists before Start's text setup uses it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GenderSwitchObjectsController : MonoBehaviour
{
    public enum SwitchObjectType
    {
        GENDER_SELECT_MESSAGE,
        COSTUME_GET_MESSAGE,
        COSTUME_COUNT,
        CURRENT_GENDER
    }

    void Start()
    {
        SetSlashText();
    }

	void Awake () 
    {
        // Every area named in OBJECT_NAME_LIST must exist as a child, otherwise transform.Find
        // returns null and the .gameObject access throws during Awake.
        objectList_ = new Dictionary<SwitchObjectType, GameObject>();
        foreach(var entry in OBJECT_NAME_LIST)
            objectList_.Add(entry.Key ,transform.Find(OBJECT_NAME_LIST[entry.Key]).gameObject);
	}

    public void SetObjectActive(SwitchObjectType objectType, bool flag)
    {
        objectList_[objectType].SetActive(flag);
    }

    public void SetGenderSelectMessage(string text)
    {
        // GetComponentInChildren with its default argument returns only a Text on an active
        // object, so the area should be active when a message is set.
        Text textComponent = objectList_[SwitchObjectType.GENDER_SELECT_MESSAGE].GetComponentInChildren<Text>();
        textComponent.text = text;
    }

    public void SetCostumeGetMessage(string text)
    {
        Text textComponent = objectList_[SwitchObjectType.COSTUME_GET_MESSAGE].GetComponentInChildren<Text>();
        textComponent.text = text;        
    }

    public void SetHavingCostumeNum(int num)
    {
        SetCostumeChildText(HAVING_COSTUME_NUM_OBJECT_NAME, num.ToString());
    }

    public void SetMaxCostumeNum(int num)
    {
        SetCostumeChildText(MAX_COSTUME_NUM_OBJECT_NAME, num.ToString());
    }

    private void SetSlashText()
    {
        SetCostumeChildText(SHASH_OBJECT_NAME, SingletonMonoBehaviour<TextDatabaseSystem>.Instance.GetText(SLASH_TEXT_ID));
    }

    private void SetCostumeChildText(string objectName, string text)
    {
        // objectName is a path below the costume-count area, e.g. "AreaHorizontal/LabelNumerator";
        // SetHavingCostumeNum(3) and SetMaxCostumeNum(10) put "3" and "10" on either side of the
        // slash label.
        objectList_[SwitchObjectType.COSTUME_COUNT].transform.Find(objectName).GetComponent<Text>().text = text;
    }

    public void SetCurrentGender(PlayerStatusManager.Gender gender)
    {
        var image = objectList_[SwitchObjectType.CURRENT_GENDER].GetComponentInChildren<Image>();
        // Gender values other than the two cases leave the current sprite unchanged.
        switch(gender)
        {
            case PlayerStatusManager.Gender.GENDER_MALE:
                image.sprite = maleSelectedSprite_;
                break;
            case PlayerStatusManager.Gender.GENDER_FEMALE:
                image.sprite = femaleSelectedSprite_;
                break;
        }
    }

    //オブジェクト名のlist
    private readonly Dictionary<SwitchObjectType, string> OBJECT_NAME_LIST = new Dictionary<SwitchObjectType, string>()
    {
        {SwitchObjectType.GENDER_SELECT_MESSAGE ,"AreaGenderSelect"},
        {SwitchObjectType.COSTUME_GET_MESSAGE ,"AreaCostumeGet"},
        {SwitchObjectType.COSTUME_COUNT ,"AreaCostume"},
        {SwitchObjectType.CURRENT_GENDER ,"AreaGender"}
    };
    private readonly string HAVING_COSTUME_NUM_OBJECT_NAME = "AreaHorizontal/LabelNumerator";
    private readonly string MAX_COSTUME_NUM_OBJECT_NAME    = "AreaHorizontal/LabelDenominator";
    private readonly string SHASH_OBJECT_NAME              = "AreaHorizontal/Slash";
    private readonly string SLASH_TEXT_ID                  = "SYS_common_slash";
 
    private Dictionary<SwitchObjectType, GameObject> objectList_;
    public  Sprite                                   maleSelectedSprite_;
    public  Sprite                                   femaleSelectedSprite_;
}
