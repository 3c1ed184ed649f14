using UnityEngine;
using UnityEngine.UI;

public class EnvObjectSlotUI : MonoBehaviour {

    public Image envObjectIcon;
    public Image envThemeIcon;
    public Text envPoint;
    /// <summary>
    /// Marks the slot as filled; when this is active, clicks do nothing.
    /// </summary>
    public GameObject enabledSlot; //second statement에서 활성화 되었는가

    public ScriptableObjectSpriteList EnvObjectIconSpriteList; //환경 아이템 아이콘
    public ScriptableObjectSpriteList EnvObjectThemeSpriteList; //환경 아이템 그림 스타일 (원본,애니메이션)

    // Use this for initialization
    void Start () {
		
	}

    // Update is called once per frame
    void Update () {
		
	}



    //슬롯을 세팅함 name:아이템의 이름

    public void setSlot(string name)
    {
        enabledSlot.SetActive(true);
        envObjectIcon.sprite = EnvObjectIconSpriteList.get(name);
        // The name must exist in envObjectTable or the lookup throws.
        envPoint.text = "+ " + GameDataManager.Instance.gameData.envObjectTable[name].envPoint;
                
    }

    public void ClickEnvObjectSlot() //환경 꾸미기 아이템 슬롯을 클릭 했을 시
    {
        // An empty slot opens the purchase flow; a filled slot ignores the click.
        if(enabledSlot.activeInHierarchy == true) //해당 슬롯이 잠겨있지 않다면
        {
            return;
        }else{
            CageInfoPopupUIController.instance.buyEnvObject();
        }
      
    }
}
