/*
 * Spawns floating reward indicators by cloning a normal or a big template and placing the clone at
 * rewardParent's origin. Each clone's icon and amount text are set by reward type. The templates
 * stay hidden and serve only as sources for the clones.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldRewardUI : MonoBehaviour
{
    public GameObject rewardUI;
    public GameObject bigSizeRewardUI;
    public Transform rewardParent;
    public Text AmountText;

    public Sprite animalExp;
    public Sprite gold;
    public Sprite weight;
    public Sprite gagScore;
    public Sprite dateScore;
    public Sprite inventScore;
    public Sprite food;

    public void Start()
    {
        rewardUI.SetActive(false);
        rewardUI.GetComponent<DestroyObject>().gameObject.SetActive(false);
    }

    public void renderReward(RewardSpriteType sprite, float amount)
    {
        // The clone first takes the template's world position and rotation, then is reparented and
        // reset to local zero so it appears at rewardParent.
        GameObject reward = Instantiate(rewardUI, rewardUI.transform.position, rewardUI.transform.rotation);
        reward.transform.SetParent(rewardParent);
        reward.transform.localPosition = Vector3.zero;
        reward.transform.localRotation = Quaternion.identity;

        reward.SetActive(true);

        // Experience rewards also play a sound.
        if (sprite == RewardSpriteType.animalExp)
            SoundManager.instance.PlayFx("fx_heartUp", 0.8f);

        setSprite(reward.GetComponent<Image>(), sprite);
        // Weight uses N2 plus Kg, so 1.5 gives 1.50Kg. Gold and food get a plus sign, so 25 gives
        // +25. Every other type uses g5 (five significant digits), so 123.456 gives 123.46.
        if (sprite == RewardSpriteType.weight)
        {
            reward.GetComponentInChildren<Text>().text = amount.ToString("N2") + "Kg";
        }
        else if (sprite == RewardSpriteType.gold)
        {
            reward.GetComponentInChildren<Text>().text = "+" + amount.ToString();
        }
        else if (sprite == RewardSpriteType.food)
        {
            reward.GetComponentInChildren<Text>().text = "+" + amount.ToString();
        }
        else
        {
            reward.GetComponentInChildren<Text>().text = amount.ToString("g5");
        }

    }

    /// <summary>
    /// Same steps as renderReward, but cloned from the big template.
    /// </summary>
    public void renderRewardBigSize(RewardSpriteType sprite, float amount)
    {
        GameObject reward = Instantiate(bigSizeRewardUI, bigSizeRewardUI.transform.position, bigSizeRewardUI.transform.rotation);
        reward.transform.SetParent(rewardParent);
        reward.transform.localPosition = Vector3.zero;
        reward.transform.localRotation = Quaternion.identity;

        reward.SetActive(true);

        if (sprite == RewardSpriteType.animalExp)
            SoundManager.instance.PlayFx("fx_heartUp", 0.8f);

        setSprite(reward.GetComponent<Image>(), sprite);
        if (sprite == RewardSpriteType.weight)
        {
            reward.GetComponentInChildren<Text>().text = amount.ToString("N2") + "Kg";
        }
        else if (sprite == RewardSpriteType.gold)
        {
            reward.GetComponentInChildren<Text>().text = "+" + amount.ToString();
        }
        else if (sprite == RewardSpriteType.food)
        {
            reward.GetComponentInChildren<Text>().text = "+" + amount.ToString();
        }
        else
        {
            reward.GetComponentInChildren<Text>().text = amount.ToString("g5");
        }

    }

    /// <summary>
    /// Hides only the normal template; clones that were already spawned are not affected.
    /// </summary>
    public void close()
    {
        rewardUI.SetActive(false);
    }

    /// <summary>
    /// Types without a branch here leave the image's sprite as the template had it.
    /// </summary>
    public void setSprite(Image image, RewardSpriteType sprite)
    {
        if (sprite == RewardSpriteType.animalExp)
        {
            image.sprite = animalExp;
        }
        else if (sprite == RewardSpriteType.weight)
        {
            image.sprite = weight;
        }
        else if (sprite == RewardSpriteType.dateScore)
        {
            image.sprite = dateScore;
        }
        else if (sprite == RewardSpriteType.gagScore)
        {
            image.sprite = gagScore;
        }
        else if (sprite == RewardSpriteType.inventScore)
        {
            image.sprite = inventScore;
        }
        else if (sprite == RewardSpriteType.food)
        {
            image.sprite = food;
        }
        else if (sprite == RewardSpriteType.gold)
        {
            image.sprite = gold;
        }
    }

}
