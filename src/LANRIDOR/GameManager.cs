/*
 * Keeps the player's spendable score, switches UI panels by game state and grants ad rewards.
 * Awake loads balance data, shows the loading panel and registers AdsLoaded with the ads
 * initializer. AdsLoaded then hides the panel, loads the balance sheet and restores the score
 * saved in PlayerPrefs under "scores". Start enters the Menu state and initializes every child
 * GameScreen, inactive ones included. Buy, AddMoney and Reward each save the new score and refresh
 * the money display.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using System.Collections.Generic;

namespace LANRIDOR
{
	public class GameManager : MonoBehaviour
	{	
		public enum GameState
		{
			Game,
			Pause,
			Shop,
			Win,
			Lose,
			Map,
			Tutorial,
			Skills,
			Video,
			Channel,
			Menu
		}
						
		/// <summary>
		/// Filled lazily by Instance through FindObjectOfType on first access, so it stays null
		/// until a GameManager exists in the scene.
		/// </summary>
		static GameManager instance = null;
		public Button videoButton;
		public GameState state = GameState.Game;

		public static GameManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<GameManager>();
				}
				return instance;
			}
		}

		[System.Serializable]
		public class Panel 
		{
			/// <summary>
			/// Overwritten by OnValidate with the state's name, so each inspector entry is labelled
			/// by its state.
			/// </summary>
			[HideInInspector]public string name;
			public GameState state;
			public GameObject[] gameObjects;
			public Vector2 initialSize;
		}
		
		//Game Manager
		public Panel[] panels;
		[Header("Game Parameters")]
		public int ScoresOnCurrentLevel;

		/// <summary>
		/// Adds the views of non-banned videos to scores, so scores 100 plus videos with 50 views
		/// and 30 banned views gives 150.
		/// </summary>
		public int TotalScores 
		{
			get 
			{
				int sc = scores;
				foreach(Video video in VideoController.Instance.videos)
				{
					if(video.status != VideoStatus.Banned)
					{
						sc += video.views;
					}
				}
				return sc;
			}
		}
		public int TotalSubs
		{
			get 
			{
				int s = 0;
				foreach(Video video in VideoController.Instance.videos)
				{
					if(video.status != VideoStatus.Banned)
					{
						s += video.subscribers;
					}
				}
				return s;
			}
		}
		public int Prestige 
		{
			get 
			{
				int pr = 0;
				List<ItemAbility> items = Player.Instance.items;
				foreach(ItemAbility item in items)
				{
					pr += item.level;
				}
				return pr;
			}
		}

		public int scores;
		public int newReward;
		[Header("GUI")]
		public GameObject noMoneyPanel;
		public GameObject loadingPanel;
		public Text infoText;
		private Coroutine infoCoroutine;
		public Text textScores;
		[Header("Sounds")]
		public AudioSource soundEffects;
		public AudioSource music;
		public AudioSource gameMusic;
		public AudioSource clickButton;
		public GameState[] menuStates;

		void OnValidate()
		{
			if(panels != null)
			{
				foreach(Panel panel in panels)
				{
					panel.name = panel.state.ToString();
				}
			}
		}		

		public void SoundPlay(string s)
		{
			GameObject.Find(s).GetComponent<AudioSource>().Play();
		}		

		//Reward
		public void GetReward(string rewardType)
		{
			// Integer math rounds the reward down to a multiple of 5: basereward 100, TotalSubs 47
			// and index 10 give (100 + 4) / 5 * 5 = 100.
			newReward = (BalanceSheet.Instance.baseCloudData.basereward + TotalSubs / BalanceSheet.Instance.baseCloudData.rewardrespectindex)/5 * 5;
			
			LANRIDORFlurry.Instance.pSetEventStr(rewardType);
			Reward(newReward);
			noMoneyPanel.SetActive(false);
		}

		public void UnbanReward(string rewardType)
		{
			VideoPanel.Unban();
			LANRIDORFlurry.Instance.pSetEventStr(rewardType);
		}

		public void DoubleReward(string rewardType)
		{
			CaptureVideoScreen.Instance.doubled = true;
			// TotalScores counts views, so doubling them also raises the money the player can
			// spend.
			CaptureVideoScreen.Instance.videoPanel.video.views *= 2;
			VideoController.Instance.SaveVideos();
			UIController.Instance.UpdateMoney();
			LANRIDORFlurry.Instance.pSetEventStr(rewardType);
		}

		void Awake()
		{
			Application.targetFrameRate = 200;
			BalanceLoader.Instance.LoadBalance();


			loadingPanel.SetActive(true);
			GBNHZinit.AddOnLoadListener(AdsLoaded);
			// Caches the cloud book id once it is known; balanceSheetId retries the same lookup
			// later if it was still null here.
			if(balanceSheet == null && LANRIDORCloud.currentBookId != null){
				balanceSheet = LANRIDORCloud.currentBookId;
			}
		}
		
		public void _FlurryEvent(string eventName)
		{
			LANRIDORFlurry.Instance.pSetEventStr(eventName);
		}

		static string balanceSheet;
		public static string balanceSheetId{
			get{
				if(balanceSheet == null && LANRIDORCloud.currentBookId != null){
					balanceSheet = LANRIDORCloud.currentBookId;
				}
				return balanceSheet;
			}
		}

		void AdsLoaded(bool ch)
		{
			Time.timeScale = 1;
			loadingPanel.SetActive(false);

			BalanceSheet.Instance.Load();

			scores = PlayerPrefs.GetInt("scores");
			UIController.Instance.UpdateMoney();
		}

		void Update()
		{
			// Resets the time scale every frame, so any pause set through timeScale lasts at most
			// one frame.
			Time.timeScale = 1f;
		}

		void OnDestroy()
		{
			GBNHZinit.RemoveOnLoadListener(AdsLoaded);
		}
		
		void Start()
		{
			SetGameState(GameState.Menu);
			GameScreen[] screens = GetComponentsInChildren<GameScreen>(true);
			foreach(GameScreen gameScreen in screens)
			{
				gameScreen.Initialize();
			}
		}

		public bool Buy(int price)
		{
			// The check uses TotalScores, which includes video views, but only scores is reduced,
			// so scores 10, views 100 and price 50 leave scores at -40 and TotalScores at 60.
			if(TotalScores >= price)
			{
				scores -= price;
				PlayerPrefs.SetInt("scores", scores);
				UIController.Instance.UpdateMoney();
				return true;				
			}
			else
			{
				noMoneyPanel.SetActive(true);
				return false;
			}
		}

		public void AddMoney(int add)
		{
			scores += add;
			PlayerPrefs.SetInt("scores", scores);
			UIController.Instance.UpdateMoney();
		}

		public void Reward(int reward)
		{
			scores += reward;
			PlayerPrefs.SetInt("scores", scores);
			UIController.Instance.UpdateMoney();
		}

		public void SetGameState(string _state)
		{
			// Enum.Parse is case-sensitive and throws on a name that isn't a GameState member.
			GameState gameState = (GameState)System.Enum.Parse(typeof(GameState), _state);
			SetGameState(gameState);
		}

		public void SetGameState(GameState _state)
		{
			state = _state;

			foreach(GameState menuState in menuStates)
			{
				if(menuState == state)
				{
					break;					
				}
			}

			//close other logic-dependent things
			foreach(Panel panel in panels)
			{
				if(panel.state != state)
				{
					foreach(GameObject go in panel.gameObjects)
					{
						if(go != null)
						{
							go.SetActive(false);
						}
					}
				}
			}
			//open correct panel
			foreach(Panel panel in panels)
			{
				if(panel.state == state)
				{
					foreach(GameObject go in panel.gameObjects)
					{
						if(go != null)
						{
							go.SetActive(true);
							// The check keeps repeated entries into a state from adding a second
							// click-sound component.
							if(go.GetComponent<SoundBttnClick>() == false)
							{
								go.AddComponent<SoundBttnClick>();
							}
						}
					}
				}
			}
		}



		public void HideAll(float duration) 
		{
			StartCoroutine(HideAllCoroutine(duration));
		}

		IEnumerator HideAllCoroutine(float duration) 
		{
			// Real time is used, so the wait is unaffected by Time.timeScale.
			float ttl = Time.realtimeSinceStartup + duration;
			while(ttl > Time.realtimeSinceStartup) 
			{
				yield return null;
			}
		}

		public void ShowInfo(Image info)
		{
			// Stopping the previous fade keeps two coroutines from writing the same image colour.
			if(infoCoroutine != null)
			{
				StopCoroutine(infoCoroutine);
			}
			infoCoroutine = StartCoroutine(ShowInfoCoroutine(info));
		}

		public IEnumerator ShowInfoCoroutine(Image info)
		{
			Color color = Color.white;
			yield return new WaitForSeconds(2f);
			float ttl = Time.realtimeSinceStartup;
			while( ttl + 2f > Time.realtimeSinceStartup && color.a > 0f) 
			{
				// After the 2-second wait, alpha drops from 1 to 0 over one second of real time,
				// so the loop ends well before its 2-second limit.
				color.a = ttl + 1f - Time.realtimeSinceStartup;
				info.color = color;
				yield return null;
			}
			color.a = 0f;
			info.color = color;
		}
	}
}
