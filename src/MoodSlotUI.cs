/*
 * Fills one mood row in one of three layouts: an environment object with its sprite, a timed buff
 * with an icon and remaining time, or a fixed-point entry with an icon only. Each setter toggles
 * the env slot, mood icon and timer slot for its layout, then writes the description and smile
 * point text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoodSlotUI : MonoBehaviour
{
    public ScriptableObjectSpriteList moodIconList;
    public GameObject envSlot;
    public GameObject bufTimeSlot;

    public Image envObjectImage;
    public Image moodIcon;
    public GrayImageUI heartGrayImageUI;

    public Text discription;

    public Text smilePoint;
    public Text bufTime;

    public enum MoodType
    {
        buf_happy,
        buf_unHappy,
        meal_ate,
        meal_wait,
        mela_hungry,
        buf_pet,
        petWait,
    }
    public ScriptableObjectSpriteList envObjectSpriteList;

    void Start()
    {
    }

    public void Set_EnvObjectSlot(string envObjName, string content,int point)
    {
        // The object's sprite is found by the key stored in its table entry, not by envObjName
        // itself.
        EnvObjData data = GameDataManager.Instance.gameData.envObjectTable[envObjName];
        envObjectImage.sprite = envObjectSpriteList.get(data.key);

        envSlot.SetActive(true);
        moodIcon.enabled = false;
        bufTimeSlot.SetActive(false);

        discription.text = content;
        smilePoint.text = point.ToString();

        // Zero or negative points grey out the heart and the description.
        if (point <= 0)
        {
            heartGrayImageUI.setGray();
            discription.color = new Color(0.5f, 0.5f, 0.5f);
        }
    }

    public void Set_BufSlot(MoodType type,float remainTime, string content,int point)
    {

        envSlot.SetActive(false);
        moodIcon.enabled = true;
        bufTimeSlot.SetActive(true);
        moodIcon.sprite = moodIconList.get(type.ToString());
        // The remaining seconds are shown as minutes and seconds.
        bufTime.text = TimeHelper.SecondToColonMM_SS(remainTime);
        discription.text = content;
        smilePoint.text = point.ToString();
    }

    public void Set_staticPointSlot(string iconName, string content, int point)
    {
        envSlot.SetActive(false);
        moodIcon.enabled = true;
        bufTimeSlot.SetActive(false);
        moodIcon.sprite = moodIconList.get(iconName);
        discription.text = content;
        smilePoint.text = point.ToString();
    }
}
