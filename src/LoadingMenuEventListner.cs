/*
 * Shows a loading screen that survives the scene change. Awake and Start set UserPrefs.isloading
 * and mute sound. A coroutine then loads the gameplay scene asynchronously, restores sound if it
 * is enabled, and switches GameManager to GAMEPLAY. If the level-start ad was already shown it
 * waits one second; otherwise it runs a three-label countdown and requests an interstitial.
 * Afterwards the object destroys itself, and OnDestroy clears isloading.
 */
using UnityEngine;
using System.Collections;

public class LoadingMenuEventListner : MonoBehaviour 
{
	
	public UILabel levelText;
	public GameObject spinner;
	public GameObject tapToStart;
	public GameObject addMessage;
	AsyncOperation async;
	bool isContinueEnabled = false;
    public GameObject loadinglbl;
    public GameObject lblParent;
    public GameObject lbl1;
    public GameObject lbl2;
    public GameObject lbl3;

    void Awake()
	{


        UserPrefs.isloading = true;
        if (UserPrefs.isMusic)
        {
            // If music was on, it is switched off and isAudioDisabled is set; this class never
            // turns it back on.
            UserPrefs.isMusic = false;
            UserPrefs.isAudioDisabled = true;
        }

	}


    void OnEnable()
    {
        loadinglbl.SetActive(true);
    }

	void Start()
	{
		UserPrefs.isloading = true;

       
		SingeltonBase<GameManager>.Instance.CPShown = false;
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.MUTESOUND);
     
        
		// The object must outlive the scene load started next, or the load would destroy it and
		// stop the coroutine.
		DontDestroyOnLoad( gameObject );
        
        StartCoroutine ("LoadingScene");
		// start other scene load
		

		if(UserPrefs.isIgnoreAds)
		{
			addMessage.SetActive(false);
		}
        
	}

	void OnDestroy()
	{

		UserPrefs.isloading = false;

	}
	
	IEnumerator LoadingScene()
	{
        async = Application.LoadLevelAsync("Bus Hill Driving_05");
        // Yielding the AsyncOperation resumes the coroutine only after the new scene has finished
        // loading.
        yield return async;

		if(UserPrefs.isSound)
		{
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.UNMUTESOUND);
		}

		SingeltonBase<AdsManager>.Instance.isLevelStart = true;
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.GAMEPLAY);

        if (SingeltonBase<AdsManager>.Instance.isLevelStartAdShown)
        {
            yield return new WaitForSeconds(1.0f);
        }
        else
        {
            // Shows lbl3, lbl2 and lbl1 for 0.7 s each, which is 2.1 s in total, and then requests
            // the interstitial.
            loadinglbl.SetActive(false);
            lblParent.SetActive(true);
            lbl3.SetActive(true);
            yield return new WaitForSeconds(0.7f);
            lbl3.SetActive(false);
            lbl2.SetActive(true);
            yield return new WaitForSeconds(0.7f);
            lbl2.SetActive(false);
            lbl1.SetActive(true);
            yield return new WaitForSeconds(0.7f);
            ShowAd();
            lbl1.SetActive(false);
        }

        // Both branches wait another 1.5 s before the object is destroyed.
        yield return new WaitForSeconds(1.5f);

        Destroy(gameObject);

        

    }
	
	IEnumerator OnSceneLoaded()
	{
		
		yield return new WaitForSeconds (1.0f);
		
		Destroy(this.gameObject);
	}
	
	public void OnTouchToStartPress()
	{
		// Clears the flag first, so repeated taps start OnSceneLoaded only once.
		if(isContinueEnabled)
		{
			isContinueEnabled = false;
			spinner.SetActive(true);
			tapToStart.SetActive(false);
			
			
			StartCoroutine("OnSceneLoaded");
			
		}
		
	}

    void ShowAd()
    {
		SingeltonBase<AdsManager>.Instance.ShowInterstitialOnLevelStart();
    }
	
}
