/*
 * Drives the settings panel. Awake wires each assigned toggle and button to a handler, and Start
 * copies the stored flags and the sound manager's state into those toggles, writes the version
 * label and builds one language slot per language, adding beta languages when not running on iOS.
 * Most handlers either store a flag in a public field or forward the action to SoundManager,
 * Platform, TextHelper or a popup controller. Language selection depends on slot order: regular
 * languages come first, then beta languages, so the list container must hold only these slots. One
 * static instance is kept, and any later copy destroys its own GameObject.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using System.Collections;
using ExcelToObject;

public class SettingMenuUIController : MonoBehaviour {
	/// <summary>
	/// Set by the first Awake to run, so other code reaches this panel through it.
	/// </summary>
	public static SettingMenuUIController instance;
	public GameObject SettingMenuUI;
	public Text version;	
	public Toggle bgmToggle;
	public Toggle fxSoundToggle;
	public Toggle alamToggle;
	public Toggle alamToggle_morning;
	public Toggle preventLeftUIHideToggle;
	public Toggle batterySaveModeToggle;
	public Toggle giveMealOnPlayToggle;
	public ToggleGroup languageToggleGroup;
	public Transform languageSelectList;
	public GameObject languageSlot;
	public bool noMoreNoticeToday;
	/// <summary>
	/// These defaults stay in place until Start pushes them into the toggles; after that, the
	/// handlers keep them in step with the UI.
	/// </summary>
	public bool alamOn=true;
	public bool alamOn_morning = true;
	public bool batterySaveOn;
	public bool giveMealOnPlay=true;
	public Button cloudSave;
	public Button cloudLoad;
	public Button couponBtn;
	public Button cafeBtn;
	public Button faceBookBtn;
	public Button reviewBtn;	
	public Button creditBtn;
	public Button loadStringSheetBtn;
	public Button surveyBtn;
	public Text loadStringSheetMSG;
    /// <summary>
    /// Its toggle reflects this value only on iOS; on other platforms Start forces the toggle off.
    /// </summary>
    public bool preventLeftUIHide; 
	// 언락메뉴 열수 있는지 체크하는 카운트값
	int openUnlockMenu=0;

	/// <summary>
	/// Set when the chosen slot lies past the regular languages; it feeds both the beta notice text
	/// and the saved setting.
	/// </summary>
	SystemLanguage selectedBetaLanguage;

    /// <summary>
    /// Raised with the new value each time the prevent-hide toggle changes; it stays null until
    /// something subscribes.
    /// </summary>
    public static Action<bool> onClick_preventLeftUIHide; 

	/// <summary>
	/// RemoveAllListeners clears only runtime listeners, so each control ends up with exactly one
	/// handler added here, while persistent Inspector listeners are left untouched.
	/// </summary>
	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			// Destroy is deferred to the end of the frame, so the rest of Awake still runs on the
			// duplicate and wires its listeners.
			Destroy(gameObject);
		}
		if (bgmToggle != null)
		{
			bgmToggle.onValueChanged.RemoveAllListeners();
			bgmToggle.onValueChanged.AddListener(OnBgmToggleChanged);
		}
		if (fxSoundToggle != null)
		{
			fxSoundToggle.onValueChanged.RemoveAllListeners();
			fxSoundToggle.onValueChanged.AddListener(OnFXToggleChanged);
		}
		if (alamToggle != null)
		{
			alamToggle.onValueChanged.RemoveAllListeners();
			alamToggle.onValueChanged.AddListener(OnAlamToggleChanged_6);
		}
		if (alamToggle_morning != null)
		{
			alamToggle_morning.onValueChanged.RemoveAllListeners();
			alamToggle_morning.onValueChanged.AddListener(OnAlamToggle_12_18_Changed);
		}
		if (preventLeftUIHideToggle != null)
		{
			preventLeftUIHideToggle.onValueChanged.RemoveAllListeners();
			preventLeftUIHideToggle.onValueChanged.AddListener(OnpreventLeftUIHideToggleChanged);
		}
        // The prevent-hide option is shown only on iOS players.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            preventLeftUIHideToggle.gameObject.SetActive(true);
        }
        else
        {
            preventLeftUIHideToggle.gameObject.SetActive(false);
        }
		if (batterySaveModeToggle != null)
		{
			batterySaveModeToggle.onValueChanged.RemoveAllListeners();
			batterySaveModeToggle.onValueChanged.AddListener(OnbatterySaveModeChanged);
		}
		if (giveMealOnPlayToggle != null)
		{
			giveMealOnPlayToggle.onValueChanged.RemoveAllListeners();
			giveMealOnPlayToggle.onValueChanged.AddListener(OnGiveMealOnPlayChanged);
		}
		if (cloudSave != null)
		{
			cloudSave.onClick.RemoveAllListeners();
			cloudSave.onClick.AddListener(OnClick_cloudSave);
		}
		if (cloudLoad != null)
		{
			cloudLoad.onClick.RemoveAllListeners();
			cloudLoad.onClick.AddListener(OnClick_cloudLoad);
		}
		// Coupon entry is hidden on iOS, but its listener is still wired below.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			couponBtn.gameObject.SetActive(false);
		}
		if (couponBtn != null)
		{
			couponBtn.onClick.RemoveAllListeners();
			couponBtn.onClick.AddListener(OnClick_couponBtn);
		}
		if (cafeBtn != null)
		{
			// The community button is chosen from the language at Awake time: Korean and Japanese
			// open different pages and any other language hides it. Later language changes do not
			// rewire it.
			if (TextHelper.currentLanguage == SystemLanguage.Korean)
			{
				cafeBtn.onClick.RemoveAllListeners();
				cafeBtn.onClick.AddListener(OnClick_cafe);
			}
			else if (TextHelper.currentLanguage == SystemLanguage.Japanese)
			{
				cafeBtn.onClick.RemoveAllListeners();
				cafeBtn.onClick.AddListener(OnClick_twitter);				
			}
			else
			{
				cafeBtn.gameObject.SetActive(false);
			}
		}
		if (faceBookBtn != null)
		{			
				faceBookBtn.onClick.RemoveAllListeners();
				faceBookBtn.onClick.AddListener(OnClick_faceBookBtn);	
		}		

		if (reviewBtn != null)
		{
			reviewBtn.onClick.RemoveAllListeners();
			reviewBtn.onClick.AddListener(OnClick_reviewBtn);
		}		

		if (creditBtn != null)
		{			
			creditBtn.onClick.RemoveAllListeners();
			creditBtn.onClick.AddListener(OnClick_creditBtn);			
		}

		// The string-sheet loading button is hidden on iOS; no click handler is wired to it here.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			loadStringSheetBtn.gameObject.SetActive(false);
		}
		
		if (surveyBtn != null)
		{
			surveyBtn.onClick.RemoveAllListeners();
			surveyBtn.onClick.AddListener(OnClick_survey_Btn);
		}

	}
	
	/// <summary>
	/// Setting isOn fires onValueChanged only when the value actually changes, so these assignments
	/// can run the Awake handlers. For example, batterySaveOn true sets the target frame rate to
	/// 24.
	/// </summary>
	void Start()
	{
		bgmToggle.isOn = SoundManager.instance.bgmOn;
		fxSoundToggle.isOn = SoundManager.instance.fxOn;
		alamToggle.isOn = alamOn;
		alamToggle_morning.isOn = alamOn_morning;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            preventLeftUIHideToggle.isOn = preventLeftUIHide;
        }
        else
        {
            preventLeftUIHideToggle.isOn = false;
        }
		batterySaveModeToggle.isOn = batterySaveOn;
		giveMealOnPlayToggle.isOn = giveMealOnPlay;
		
		// Start Edition builds get an "_SE" suffix on the version label.
		if (GameManager.instance.gameEdition == GameEdition.StartEdition)
		{
			version.text = "Version: " + Application.version + "_SE";
		}
		else
		{
			version.text = "Version: " + Application.version;
		}
		TransformHelper.RemoveAllChild(languageSelectList);
		// Slots are appended in order, regular languages first, so a slot's sibling index matches
		// its position in availableLanguage.
		for (int i = 0; i < TextHelper.availableLanguage.Length; i++)
		{
			GameObject go = GameObject.Instantiate(languageSlot);
			go.transform.SetParent(languageSelectList);
			// SetParent keeps the world transform by default, which can leave the slot scaled
			// under a scaled canvas, so the local scale is reset to 1.
			go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
			// Each label is shown in its own language, not in the current one.
			go.GetComponentInChildren<Text>().text = TextHelper.GetText("ui_localLanguageDisplay", TextHelper.availableLanguage[i]);
			Toggle toggle = go.GetComponent<Toggle>();
			toggle.group = languageToggleGroup;
			// The initial selection is made before the listener is added, so it does not call
			// ToggleSelected.
			if (TextHelper.currentLanguage == TextHelper.availableLanguage[i])
			{
				toggle.isOn = true;
			}
			// Every slot shares one handler, which works out the language from the active toggle
			// rather than from a captured index.
			toggle.onValueChanged.AddListener((value) => {
				ToggleSelected(value);
			});
		}
		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			// Beta slots follow the regular ones, so their sibling index minus
			// availableLanguage.Length gives their betaLanguage index.
			for (int i = 0; i < TextHelper.betaLanguage.Length; i++)
			{
				GameObject go = GameObject.Instantiate(languageSlot);
				go.transform.SetParent(languageSelectList);
				go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
				go.GetComponentInChildren<Text>().text = TextHelper.GetText("ui_localLanguageDisplay", TextHelper.betaLanguage[i]) +"(beta)";
				Toggle toggle = go.GetComponent<Toggle>();
				toggle.group = languageToggleGroup;
				if (TextHelper.currentLanguage == TextHelper.betaLanguage[i])
				{
					toggle.isOn = true;
				}
				toggle.onValueChanged.AddListener((value) => {
					ToggleSelected(value);
				});

			}
		}
		UpdateSurveyBtn();
	}

	/// <summary>
	/// The survey button is visible only for Japanese or Unknown; this runs at Start and again
	/// after each language selection.
	/// </summary>
	public void UpdateSurveyBtn()
	{
		if (TextHelper.currentLanguage == SystemLanguage.Japanese || TextHelper.currentLanguage == SystemLanguage.Unknown)
		{
			surveyBtn.gameObject.SetActive(true);
		}
		else
		{
			surveyBtn.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fires for both the old and the new toggle when the group switches, and only the true call
	/// acts. Example: with 5 regular and 2 beta languages, sibling index 6 maps to betaLanguage[1],
	/// so the beta notice is shown before the setting is saved.
	/// </summary>
	public void ToggleSelected(bool value)
	{
		if (value)
		{
			// The first active toggle in the group is the one just turned on, since the group
			// keeps only one on.
			var selectedToggle = languageToggleGroup.ActiveToggles().GetEnumerator();
			selectedToggle.MoveNext();
			int idx = selectedToggle.Current.transform.GetSiblingIndex();
			if (idx < TextHelper.availableLanguage.Length)
			{
				TextHelper.SaveLanguageSetting(TextHelper.availableLanguage[idx]);
			}
			else
			{
				selectedBetaLanguage = TextHelper.betaLanguage[idx - TextHelper.availableLanguage.Length];
				msgPopupUIController.instance.open(TextHelper.GetText("betaLanguagePopupMsg", selectedBetaLanguage));
				TextHelper.SaveLanguageSetting(selectedBetaLanguage);
			}
			
			UpdateSurveyBtn();
		}
	}

	public void Open()
	{
		SettingMenuUI.SetActive(true);
	}
	
	public void Close()
	{
		SettingMenuUI.SetActive(false);
	}

	/// <summary>
	/// Switches the sound, stores the flag and saves it. Turning music on also restarts the music
	/// box BGM when that manager exists.
	/// </summary>
	public void OnBgmToggleChanged(bool on)
	{
		SoundManager.instance.BGM_Toggle(on);
		SoundManager.instance.bgmOn = on;
		SoundManager.instance.SaveToLocal();
		
		if (MusicBoxManager.instance != null)
		{
			if(on == true)
			{
				MusicBoxManager.instance.PlayBGM();
			}
		}
	}

	public void OnFXToggleChanged(bool on)
	{
		SoundManager.instance.FX_Toggle(on);
		SoundManager.instance.fxOn = on;
		SoundManager.instance.SaveToLocal();
		
	}

	/// <summary>
	/// Only stores the flag; nothing in this class schedules alarms from it.
	/// </summary>
	public void OnAlamToggleChanged_6(bool on)
	{
		alamOn = on;
	}

	public void OnAlamToggle_12_18_Changed(bool on)
	{
		alamOn_morning = on;
	}

    public void OnpreventLeftUIHideToggleChanged(bool on)
    {
        preventLeftUIHide = on;
        if (onClick_preventLeftUIHide != null)
        {
            onClick_preventLeftUIHide(on);        
        }
       
    }

	/// <summary>
	/// Battery saving lowers the target frame rate to 24, and turning it off sets 40.
	/// </summary>
	public void OnbatterySaveModeChanged(bool on)
	{
		batterySaveOn = on;
		if (on == true)
		{
			Application.targetFrameRate = 24;
		}
		else
		{
			Application.targetFrameRate = 40;
		}

	}

	public void OnGiveMealOnPlayChanged(bool on)
	{
		giveMealOnPlay = on;
	}

	/// <summary>
	/// This panel is closed before the notice panel opens, so the two are not shown together.
	/// </summary>
	public void OnClick_Notice()
	{
		Close();
		NoticeUIController.instance.Open();
	}

	public void OnClick_GuideBookMenu()
	{
		Close();
		GuidBookUIController.instance.open();
	}

	public void OnClick_cloudSave()
	{
		Platform.CloudSave();
	}

	public void OnClick_cloudLoad()
	{
		Platform.CloudLoad();
	}

	/// <summary>
	/// Confirming the popup runs StartRedeemCoupon, and cancelling runs an empty handler.
	/// </summary>
	public void OnClick_couponBtn()
	{
		msgPopupUIController.instance.OpenInputFieldPopup(
			TextHelper.GetText("platform_enter_coupon_popup"), string.Empty, 32,
			StartRedeemCoupon, CancelRedeemCoupon);
	}
	/// <summary>
	/// The count is never reset, so the fourth tap and every tap after it unlock all menus.
	/// </summary>
	public void OnClick_OpenAllmenu()
	{
		openUnlockMenu++;
		if(openUnlockMenu > 3)
		{
			TutorialManager.instance.UnLockAllmenu();
		}
	}


	void StartRedeemCoupon()
	{
		// The coroutine runs on this component, so it stops if this component's GameObject is
		// deactivated or destroyed.
		StartCoroutine(Platform.StartRedeemCouponCoro());
	}

	void CancelRedeemCoupon()
	{

	}

	public void OnClick_reviewBtn()
	{
		Platform.instance.RequestUserReview();
	}

	public void OnClick_cafe() 
	{ 
		Application.OpenURL("http://community.example/cafe");
	}
	
	public void OnClick_twitter() 
	{ 
		Application.OpenURL("https://microblog.example/studio");
	}	

	public void OnClick_faceBookBtn()
	{
		Application.OpenURL("https://social.example/studio/");
	}

	public void OnClick_survey_Btn()
	{
		Application.OpenURL("https://forms.example/survey");
	}

	public void OnClick_creditBtn()
	{
		CreditUIController.instance.Open();
	}

	public void OnClick_bugReport()
	{
		// Yes sends the bug report through PlatformReport, and No shows a cancellation notice.
		msgPopupUIController.instance.openYesNoPopup(TextHelper.GetText("platform_report_popup_text"), 
			PlatformReport.ReportBugByMailSaveFileOnUiThread, CancelReport);
	}

	void CancelReport()
	{
		msgPopupUIController.instance.open(TextHelper.GetText("platform_report_cancel_popup_text"));
	}

	public void OnClick_LocalizeHelp()
	{
		msgPopupUIController.instance.openYesNoPopup(TextHelper.GetText("localizeHelpMsg"),SendLocalizeHelpMail, null);
	}

	void SendLocalizeHelpMail()
	{
		Platform.instance.Report(string.Empty, string.Empty, "Localization Excelfile Link", TextHelper.GetText("localizeGuide"),null);

	}

	/// <summary>
	/// Shows a start message and then loads the sheet from a fixed address; this method never
	/// updates the message when loading finishes.
	/// </summary>
	public void StartLoadingStringSheetFromWeb()
	{
		PrintLoadingStringSheetFromWeb_Message("Start StringSheet Loading......");
		StartCoroutine(LoadStringSheetAndSendLanguageChange("https://files.example/stringSheet.xlsx"));
	}

	public void StartLoadingStringSheetFromWeb_share()
	{
		PrintLoadingStringSheetFromWeb_Message("Start StringSheet Loading......");
		StartCoroutine(LoadStringSheetAndSendLanguageChange("https://files.example/stringSheet_share.xlsx"));
	}

	// The language-change event is sent once the sheet has loaded, so the new texts show.
	IEnumerator LoadStringSheetAndSendLanguageChange(string webAdress)
	{
		yield return StartCoroutine(GameDataManager.Instance.ReadStringSheetFromWeb(webAdress));
		TextHelper.SendLanguageChangeEvent();
	}

	public void PrintLoadingStringSheetFromWeb_Message(string message)
	{
		loadStringSheetMSG.text = message;
	}

	/// <summary>
	/// Bundles the serialized save data as Base64 with a fresh id and the local time, turns it into
	/// JSON and sends it from a coroutine. Exceptions thrown while building the report are logged,
	/// not rethrown; errors raised later inside the sending coroutine are not caught here.
	/// </summary>
	public void ReportCorruptSaveFile()
	{
		try
		{
			CorruptSaveReport report = new CorruptSaveReport()
			{
				guid = System.Guid.NewGuid().ToString(),
				data = Convert.ToBase64String(PlatformSaveUtil.SerializeSaveData()),
				time = System.DateTime.Now.ToString()
			};
			// JsonUtility writes only public fields, so each field of the report struct must stay
			// public to reach the JSON.
			var reportJson = JsonUtility.ToJson(report);
			StartCoroutine(PlatformSaveUtil.ReportCorruptSaveFileSendCoroutine(report.guid, reportJson));
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	/// <summary>
	/// Exists only to be serialized by JsonUtility in ReportCorruptSaveFile; guid is also passed on
	/// its own to the sending coroutine.
	/// </summary>
	struct CorruptSaveReport
	{
		public string guid;
		public string data;
		public string time;
	}
}
