using System.Collections;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class PlayerScript : MonoBehaviour {
	public GameObject[] hand;
	public GameObject Effects;
	private GameObject EffectPos;
	public bool balltapped=false;
	public bool comp=false;
	Rigidbody2D myRig;
	public Color[] myCol;
	GameObject RedHat;
	string red;
    private AsyncOperation async;
	public GameObject SmokyTran;
	public GameObject GameManager;
	public bool PowerComp;
	bool ObsTouched=false;
	Text PowerUpText;
	GameObject PowerUpButton;

	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewardBasedVideo;
    private BannerView bannerView;
    public int AdsCount;
	public string resultString;
	public int resultStringNew;

	void Start () {
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		RequestRewardedVideo();

        RequestBanner();
        RequestInterstitial();

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", true);


        if (GameObject.Find("GameManager")==null) {
			Instantiate(GameManager,new Vector3(0,0,0),Quaternion.identity);
		}

		myRig = GetComponent<Rigidbody2D> ();
		comp = false;
		PowerComp = false;
		EffectPos = GameObject.FindGameObjectWithTag ("Goal");
		PlayerPrefs.SetInt (SceneManager.GetActiveScene ().name, 1);

		if (GameObject.Find("SmokyTran")==null) {
			Instantiate(SmokyTran,new Vector3(0,0,0),Quaternion.identity);
		}

		LovePlaying();
		PowerUpButton = GameObject.Find ("btnPower");
		PowerUpText = GameObject.Find ("PowerUpsText").GetComponent<Text> ();
		PowerUp ();
		if (SceneManager.GetActiveScene().name == "Level 1" && PlayerPrefs.GetInt("FirstPower")==0) {
			PlayerPrefs.SetInt ("FirstPower", 1);
			PlayerPrefs.SetInt ("PowerUps", PlayerPrefs.GetInt ("PowerUps")+1);
			FindObjectOfType<PlayerScript> ().PowerUp ();
		}
		else if (SceneManager.GetActiveScene().name == "Level 11" && PlayerPrefs.GetInt("FirstPower")== 1) {
			PlayerPrefs.SetInt ("FirstPower", 2);
			PlayerPrefs.SetInt ("PowerUps", PlayerPrefs.GetInt ("PowerUps")+1);
			FindObjectOfType<PlayerScript> ().PowerUp ();
		}
		else if (SceneManager.GetActiveScene().name == "Level 21" && PlayerPrefs.GetInt("FirstPower")== 2) {
			PlayerPrefs.SetInt ("FirstPower", 3);
			PlayerPrefs.SetInt ("PowerUps", PlayerPrefs.GetInt ("PowerUps")+1);
			FindObjectOfType<PlayerScript> ().PowerUp ();
		}
		else if (SceneManager.GetActiveScene().name == "Level 31" && PlayerPrefs.GetInt("FirstPower")== 3) {
			PlayerPrefs.SetInt ("FirstPower", 4);
			PlayerPrefs.SetInt ("PowerUps", PlayerPrefs.GetInt ("PowerUps")+1);
			FindObjectOfType<PlayerScript> ().PowerUp ();
		}
		else if (SceneManager.GetActiveScene().name == "Level 41" && PlayerPrefs.GetInt("FirstPower")== 4) {
			PlayerPrefs.SetInt ("FirstPower", 5);
			PlayerPrefs.SetInt ("PowerUps", PlayerPrefs.GetInt ("PowerUps")+1);
			FindObjectOfType<PlayerScript> ().PowerUp ();
		}
		else if (SceneManager.GetActiveScene().name == "Level 51" && PlayerPrefs.GetInt("FirstPower")== 5) {
			PlayerPrefs.SetInt ("FirstPower", 6);
			PlayerPrefs.SetInt ("PowerUps", PlayerPrefs.GetInt ("PowerUps")+1);
			FindObjectOfType<PlayerScript> ().PowerUp ();
		}
	}

	IEnumerator ShowAdWhenReady()
	{
		while (!Advertisement.isInitialized || !Advertisement.IsReady())
		{
			yield return null;
		}

		Advertisement.Show();
	}

	private void RequestBanner()
	{
		#if UNITY_ANDROID
		string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_AD_UNIT_ID";
        #else
		string adUnitId = "unexpected_platform";
		#endif
		// Create a banner.
		this.bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
		// Create an empty ad request.
	    AdRequest request = new AdRequest.Builder().Build();
		// Load the banner with the request.
		this.bannerView.LoadAd(request);
	}

	private void RequestRewardedVideo()
	{
		#if UNITY_ANDROID
		string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/REWARDED_AD_UNIT_ID";
		#else
		string adUnitId = "unexpected_platform";
		#endif
		AdRequest request = new AdRequest.Builder().Build();
		// Load the rewarded video ad with the request.
		this.rewardBasedVideo.LoadAd(request, adUnitId);
	}

	private void RequestInterstitial()
	{
		#if UNITY_ANDROID
		string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID";
		#else
		string adUnitId = "unexpected_platform";
		#endif

		// Initialize an InterstitialAd.
		this.interstitial = new InterstitialAd(adUnitId);
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().AddKeyword("Games").Build();
		// Load the interstitial with the request.
		this.interstitial.LoadAd(request);
	}

	void OnDestroy()
	{
		this.bannerView.Destroy();
		this.interstitial.Destroy();
	}

	public void ShowAd()
	{
		Debug.Log ("showing ad");

            int randomNumber = UnityEngine.Random.Range(0, 4);

            if (interstitial.IsLoaded())
            {
            	Debug.Log("Ad is ready");

                switch (randomNumber)
                {
                	case 0 :
						this.interstitial.Show();
						Debug.Log("Ad is ready Admob");
                        GameObject.FindGameObjectWithTag("Smoky").GetComponentInChildren<Animator>().SetTrigger("SmokeOut");

                        Debug.Log(SceneManager.GetActiveScene().name + " Displayed");
                        if (async != null) async.allowSceneActivation = true;
                    break;

                    case 1:
                        Debug.Log("Ad not showing");
                        GameObject.FindGameObjectWithTag("Smoky").GetComponentInChildren<Animator>().SetTrigger("SmokeOut");

                        Debug.Log(SceneManager.GetActiveScene().name + " Displayed");
                        if (async != null) async.allowSceneActivation = true;
                    break;

                    case 2:
                        Debug.Log("Ad not showing");
                        GameObject.FindGameObjectWithTag("Smoky").GetComponentInChildren<Animator>().SetTrigger("SmokeOut");

                        Debug.Log(SceneManager.GetActiveScene().name + " Displayed");
                        if (async != null) async.allowSceneActivation = true;
                    break;

                    case 3:
                      	StartCoroutine(ShowAdWhenReady());
                        Debug.Log("Ad is ready Unity");
                        GameObject.FindGameObjectWithTag("Smoky").GetComponentInChildren<Animator>().SetTrigger("SmokeOut");

                        Debug.Log(SceneManager.GetActiveScene().name + " Displayed");
                        if (async != null) async.allowSceneActivation = true;
                    break;
                }

            }
            else
            {
                Debug.Log("Ad not ready ");
                GameObject.FindGameObjectWithTag("Smoky").GetComponentInChildren<Animator>().SetTrigger("SmokeOut");

                Debug.Log(SceneManager.GetActiveScene().name + " Displayed");
                if (async != null) async.allowSceneActivation = true;
            }			
	}

	public void PowerUp ()
	{
		PowerUpText.text = PlayerPrefs.GetInt ("PowerUps").ToString ();
		if (PlayerPrefs.GetInt ("PowerUps") == 0) {
			PowerUpButton.GetComponent<Button>().interactable = false;
			PowerUpButton.GetComponent<TrignometricScale>().enabled = false;
			PowerUpButton.GetComponentInChildren<Text> ().color = new Color (1f, 1f, 0f, 0.5f);
		}
		else {
			PowerUpButton.GetComponent<Button>().interactable = true;
			PowerUpButton.GetComponent<TrignometricScale>().enabled = true;
			PowerUpButton.GetComponentInChildren<Text> ().color = new Color (1f, 1f, 0f, 1f);
		}
		
	}

	public void UsePowerUp ()
	{
		PlayerPrefs.SetInt ("PowerUps", PlayerPrefs.GetInt ("PowerUps")-1);
		PowerUp ();
		PowerComp = true;
		Levelpaar ();
	}

	void LovePlaying()
	{
		if (PlayerPrefs.GetInt("Level 8")==1 && PlayerPrefs.GetInt("Closed")==0)
		{
			FindObjectOfType<GameManager>().LovePlayingCanvas.SetActive(true);
		}

		if (PlayerPrefs.GetInt("Level 15")==1 && PlayerPrefs.GetInt("MoreGames")==0 && PlayerPrefs.GetInt("Rate Us")==0 && PlayerPrefs.GetInt("Closed")==1 ) {
			FindObjectOfType<GameManager>().LovePlayingCanvas.SetActive(true);
		}

		if (PlayerPrefs.GetInt("Level 21")==1 && PlayerPrefs.GetInt("MoreGames")==0 && PlayerPrefs.GetInt("Rate Us")==0 && PlayerPrefs.GetInt("Closed")==2) {
			FindObjectOfType<GameManager>().LovePlayingCanvas.SetActive(true);
		}

		if (PlayerPrefs.GetInt("Level 31")==1 && PlayerPrefs.GetInt("MoreGames")==0 && PlayerPrefs.GetInt("Rate Us")==0 && PlayerPrefs.GetInt("Closed")==3) {
			FindObjectOfType<GameManager>().LovePlayingCanvas.SetActive(true);
		}

		if (PlayerPrefs.GetInt("Level 42")==1 && PlayerPrefs.GetInt("MoreGames")==0 && PlayerPrefs.GetInt("Rate Us")==0 && PlayerPrefs.GetInt("Closed")==4) {
			FindObjectOfType<GameManager>().LovePlayingCanvas.SetActive(true);
		}

		if (PlayerPrefs.GetInt("Level 51")==1 && PlayerPrefs.GetInt("MoreGames")==0 && PlayerPrefs.GetInt("Rate Us")==0 && PlayerPrefs.GetInt("Closed")==5) {
			FindObjectOfType<GameManager>().LovePlayingCanvas.SetActive(true);
		}
	}

	void OnMouseDown()
	{

		balltapped = true;
		comp = false;
		FindObjectOfType<AudioManager>().BallFall.Play();

	}

	public void HandleOnAdClosed(object sender, EventArgs args) 
    {
            print("HandleAdClosed event received");

        print("Interstitial closed: torreto");

        GameObject.FindGameObjectWithTag("Smoky").GetComponentInChildren<Animator>().SetTrigger("SmokeOut");

        Debug.Log(SceneManager.GetActiveScene().name + " Displayed");
        if (async != null) async.allowSceneActivation = true;
    }

	private void Interstitial_OnAdClosed(object sender, EventArgs e)
	{
		print("Interstitial closed: torreto");

		GameObject.FindGameObjectWithTag("Smoky").GetComponentInChildren<Animator>().SetTrigger("SmokeOut");

		Debug.Log(SceneManager.GetActiveScene().name + " Displayed");
		if (async != null) async.allowSceneActivation = true;
	}

    public void HandleOnAdFailedToLoad(object sender, EventArgs e) {
        print("Interstitial failed to load: torreto");

        GameObject.FindGameObjectWithTag("Smoky").GetComponentInChildren<Animator>().SetTrigger("SmokeOut");

        Debug.Log(SceneManager.GetActiveScene().name + " Displayed");
        if (async != null) async.allowSceneActivation = true;
    }

	void OnTriggerEnter2D(Collider2D col) 
	{
		if (col.gameObject.tag == "Goal") {
			Levelpaar ();
			FindObjectOfType<AudioManager>().CompSound.Play();
            FindObjectOfType<AudioManager>().CompSound1.Play();
            FindObjectOfType<AudioManager>().Success.Play();
		}

		if (col.gameObject.tag == "Gravity") {
			myRig.gravityScale *= -1;
		}

		if (col.gameObject.tag == "Hat") {
			red = col.gameObject.transform.parent.name.Substring (9);
			RedHat = GameObject.Find ("Red hat"+red);
			transform.position = RedHat.transform.position;
		}
	}

    void OnCollisionEnter2D(Collision2D col) 
    {
        if(col.collider.tag == "Untagged" && !ObsTouched)
        {
            FindObjectOfType<AudioManager> ().ColSound [UnityEngine.Random.Range (0, FindObjectOfType<AudioManager> ().ColSound.Length)].Play ();

            ObsTouched = true;
            Invoke("ObsTrue",0.3f);
        }

        if(col.collider.tag == "GoalChild" && !ObsTouched)
        {
            FindObjectOfType<AudioManager>().Spring.Play();
            ObsTouched = true;
            Invoke("ObsTrue",1f);
        }
    }

    void ObsTrue()
    {
            ObsTouched = false;
    }

    float alpha = 1f;
    float BGcolor = 1f;
	// Update is called once per frame
	void Update () {
		if (balltapped) {
            alpha = Mathf.Lerp(alpha, 0f, Time.deltaTime*2f);
            for (int i = 0; i < hand.Length; i++) {
	    		hand [i].GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, alpha);
	    		hand [i].GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Dynamic;
	    	}
		}
		if (alpha <= 0.1f) {
			for (int i = 0; i < hand.Length; i++) {
				hand [i].SetActive (false);
			}
		}

		if (comp) {
			BGcolor = Mathf.Lerp (BGcolor, 0.4f, Time.deltaTime * 3f);
			GameObject[] BG = GameObject.FindGameObjectsWithTag ("BG");
			for (int i = 0; i < BG.Length; i++) {
				BG [i].GetComponent<SpriteRenderer> ().color = new Color (BGcolor, BGcolor, BGcolor, 1f);
			}
		}
	}


	void LoadNextScene()
	{
		ShowAd();
	}

	public void Levelpaar()
    {	
		Effects.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().startColor = myCol[UnityEngine.Random.Range(0, myCol.Length)];
		Instantiate (Effects, EffectPos.transform.position,Quaternion.identity );
        comp = true;
        int index = SceneManager.GetActiveScene().buildIndex;
        if (index + 1 < SceneManager.sceneCountInBuildSettings)
        {
            this.async = SceneManager.LoadSceneAsync(index + 1);
            this.async.allowSceneActivation = false;
            Debug.Log(SceneManager.GetActiveScene().name + " Loaded in Asynchro");
        }
        else
        {
            Debug.Log("Load the Next Scene in Build Settings");
        }
        if (PowerComp) {
			Invoke ("LoadNextScene", 0.8f);
		}
		else{
			Invoke ("LoadNextScene", nextSceneLoadTime);
			InvokeRepeating ("GenerateParticles", 0, 0.1f);
		}
	}

	[SerializeField] private int nextSceneLoadTime=3;

	void GenerateParticles()
    {
        GameObject effect = Instantiate(Effects, Camera.main.transform.position+new Vector3(UnityEngine.Random.Range(-2.5f, 2.5f), -5, 10), Quaternion.identity);
		effect.transform.localScale = new Vector3(10, UnityEngine.Random.Range(50, 90),1);
		effect.transform.GetChild(0).gameObject.GetComponent<ParticleSystemRenderer>().sortingOrder = -15;
		effect.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().startColor = myCol[UnityEngine.Random.Range(0, myCol.Length)];
	}
}
