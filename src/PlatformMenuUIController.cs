/*
 * Opens the platform's achievements and leaderboards. On iPhone, Start swaps in the Game Center
 * icon and Open goes straight to achievements; elsewhere Open shows a sub menu. Each button first
 * asks Platform.CheckLoadSavePrecondition and opens the UI at once when it returns true. It also
 * passes a login routine that shows a logging-in message, starts Platform.StartAuthAsync, closes
 * the message on reply, and then opens the UI or a failure popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
public class PlatformMenuUIController : MonoBehaviour
{
    public static PlatformMenuUIController instance; //싱글톤

    public GameObject platformSubMenuUI;
    public Image platformImage;
    public Sprite iOS_gameCenterIcon;

    private void Awake()
    {
		//싱글톤
		if( instance == null )
		{
			instance = this;
		}
		else if( instance != this )
		{
			// A second copy destroys only this component, not its GameObject, and Awake still goes
			// on to hide the sub menu.
			Destroy( this );
		}
        
        platformSubMenuUI.SetActive(false);
    }
    void Start()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            platformImage.sprite = iOS_gameCenterIcon;
        }
    }

    public void Open()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Onclick_achievement();
        }
        else
        {
            platformSubMenuUI.SetActive(true);
        }
    }

    public void Onclick_achievement()
    {
        // Cancel is empty, so whenever Platform calls it nothing changes.
        if (Platform.instance.CheckLoadSavePrecondition(null, StartLoginAndOpenAchievements, Cancel))
        {
           
            Social.ShowAchievementsUI();

        }
    }

    private void Cancel()
    {
        
    }

    void StartLoginAndOpenAchievements()
    {
        CentralSystemMessageUIcontroller.instance.Open(TextHelper.GetText("platform_logging_in"), false);
                
        Platform.StartAuthAsync(delegate (bool b, string reason)
        {
            // The message is closed on both outcomes before the result is checked.
            CentralSystemMessageUIcontroller.instance.close();

            if (b)
            {
                Social.ShowAchievementsUI();
            }
            else
            {
                Debug.LogError("StartLoginAndOpenAchievements() -> StartGooglePlayAuthAsync()");
                msgPopupUIController.instance.open(Platform.GetText("platform_login_failed_popup"));
            }
        });
    }

    void StartLoginAndOpenLeaderboards()
    {
        CentralSystemMessageUIcontroller.instance.Open(TextHelper.GetText("platform_logging_in"), false);

        Platform.StartAuthAsync(delegate (bool b, string reason)
        {
            CentralSystemMessageUIcontroller.instance.close();

            if (b)
            {
                Social.ShowLeaderboardUI();
            }
            else
            {
                Debug.LogError("StartLoginAndOpenAchievements() -> StartGooglePlayAuthAsync()");
                msgPopupUIController.instance.open(Platform.GetText("platform_login_failed_popup"));
            }
        });
    }

    public void Onclick_leaderboard()
    {
        if (Platform.instance.CheckLoadSavePrecondition(null, StartLoginAndOpenLeaderboards, Cancel))
        {
            
            Social.ShowLeaderboardUI();
        }
    }

    public void Onclick_close()
    {
        // Only hides the sub menu; on iPhone, Open never shows it.
        platformSubMenuUI.SetActive(false);
    }
}
