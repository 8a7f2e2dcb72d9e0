using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	public GameObject m_sMainMenu;

	public GameObject m_pReset;
	public GameObject m_pExit;
	public GameObject m_pClear;

	private string current="splash";
	public CardController cardController;
	public Image m_InGameImg;
	public Text[] m_txtPayoutScore;
	public GameObject m_Camera;

	//Sound stuff
	public static AudioSource[] soundAudioSouce;
	public enum SoundEnum { CARD_DRAW,CLICK, LOSE,SHUFFLE ,WIN,BET1,BET2,BET3}

	public Text m_txtCurrentLevel;
	public bool m_bResetPref = false;

	void Start () {
		#if UNITY_IOS || UNITY_ANDROID
		Prime31.Chartboost.init(ChartboostAndroidAppId, ChartboostAndroidAppSignature, ChartboostIosAppId, ChartboostIosAppSignature, true );

		// cache the Startup interstitial
		Prime31.Chartboost.cacheInterstitial(CHARTBOOST_LOCATION_STARTUP );
		Prime31.Chartboost.cacheMoreApps(CHARTBOOST_LOCATION_MORE_APPS );
		#endif

		if(m_bResetPref)
			PlayerPrefs.DeleteAll();

		Invoke("disableSplash",7f);
		int soundChildCount = m_Camera.transform.childCount;
		soundAudioSouce=new AudioSource[soundChildCount];
		for (int i = 0; i < soundChildCount; i++) {
			soundAudioSouce[i]=m_Camera.transform.GetChild(i).GetComponent<AudioSource>();
		}
	}
	

	void Update () {
		
	}

	public void updateInGameImage()
	{
		int l_iImage=PlayerPrefs.GetInt(Score.UNLOCKED_IMAGES,1);
		m_txtCurrentLevel.text=""+l_iImage;
		if(l_iImage>26)
		{
			l_iImage=26;
		}
		m_InGameImg.sprite=Resources.Load<Sprite>("images/bg_beauty"+l_iImage);
	}

	public void loadPayoutData()
	{
		int k=8;
		for (int i = 0; i <= 8; i++) {	
			m_txtPayoutScore[k].text=""+PlayerPrefs.GetInt(""+(CardController.PayOut)i,0);
			k--;
		}
	}
	public void Swap( GameObject newscren ){
		PlaySound(UIManager.SoundEnum.CLICK);
		GameObject currscren = GameObject.FindGameObjectWithTag(current);
		current = newscren.tag;
		currscren.SetActive(false);
		newscren.SetActive(true);
		if(current == "ingame"){
			updateInGameImage();
		}else{
			if(current == "gallery"){
				this.gameObject.GetComponent<GalleryManager>().updateGallery();
			}
		}
	}
	void disableSplash(){
		Swap(m_sMainMenu);
	}
	public void showDialog(GameObject dialog){
		
		dialog.SetActive(!dialog.activeSelf);
		//Check if Game over
		if( (dialog.name == "Lose") || dialog.name=="WinDoubleup" || dialog.name=="LoseDoubleup"){
			cardController.setDafaultCards();
			cardController.showCards();
		}
	}
	
	public void ExitGame(){
		PlaySound(UIManager.SoundEnum.CLICK);
		Application.Quit();
	}

	public void showInterstitialsAd()
	{
		#if UNITY_IOS || UNITY_ANDROID
			Prime31.Chartboost.showInterstitial(CHARTBOOST_LOCATION_STARTUP );
		#endif
	}

	public void ShowMoreApps () {
		Prime31.Chartboost.showMoreApps (CHARTBOOST_LOCATION_MORE_APPS);
	}

	//CROSS PROMOTION!
	#if UNITY_IOS || UNITY_ANDROID
	private const string ChartboostIosAppId = "YOUR_CHARTBOOST_IOS_APP_ID";
	private const string ChartboostIosAppSignature = "YOUR_CHARTBOOST_IOS_APP_SIGNATURE";
	private const string ChartboostAndroidAppId = "YOUR_CHARTBOOST_ANDROID_APP_ID";
	private const string ChartboostAndroidAppSignature = "YOUR_CHARTBOOST_ANDROID_APP_SIGNATURE";

	private const string CHARTBOOST_LOCATION_STARTUP = "Startup";
	private const string CHARTBOOST_LOCATION_MORE_APPS = "None";
	#endif



		public static void PlaySound(SoundEnum m_eSound)
		{
			if(soundAudioSouce!=null)
			soundAudioSouce [(int)m_eSound].Play ();
		}

		public void onCardTap()
		{
			PlaySound (SoundEnum.CARD_DRAW);
		}
}
