/*
 * Shows a dropped food's sprite in a pop-up that is hidden again each time this component is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropFoodUI : MonoBehaviour
{
    public GameObject foodDropUI;
    public Image foodImage;
    public ScriptableObjectSpriteList foodSpriteList;


    private void OnEnable()
    {
        foodDropUI.SetActive(false);
    }


    public void DropItem(string key)
    {
        // Turning it off first makes it go through activation again even when it is already shown.
        foodDropUI.SetActive(false);
        foodDropUI.SetActive(true);

        foodImage.sprite = foodSpriteList.get(key);
    }

    public void close()
    {
        foodDropUI.SetActive(false);
    }
}
