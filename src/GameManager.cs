/*
 * Holds the player's progress in one static instance: jinbi, unlocked and current level, and
 * chosen and owned head and body items. It also moves between scenes. Awake publishes the instance
 * and loads the JSON save. Start then requests ads through Example, rebuilds the head and body
 * decorations, and for level scenes loads the level content additively. Every navigation method
 * sets Time.timeScale to 1 and calls SavaGame before changing scene, so the next scene's Awake
 * reads the updated file.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;
using Tianti;

public class GameManager : MonoBehaviour
{
    public static GameManager gameManager;
    public bool isjs;
    public GameObject RewardPanel;
    public bool LevelCleared;
    public bool dd;
    public GameObject HeadSlotRoot;
    public GameObject BodySlotRoot;
    public GameObject[] HeadPrefabs;
    public GameObject[] BodyPrefabs;
    public GameObject swtu;
    public int CoinsPerLevel;

    public int CurrentLevel;

    public int jinbi;
    public int UnlockedLevel;
    public int HeadIndex;
    public int BodyIndex;
    public int[] OwnedHeads;
    public int[] OwnedBodies;

	private void Awake()
	{
        // Assigned before LoadGame so the static reference and loaded values are ready when other
        // scripts' Start runs; a later instance overwrites it.
        gameManager = this;
        LoadGame();
	}
	// Start is called before the first frame update
	void Start()
    {
        if (GameObject.Find("Main Camera").GetComponent<Example>() != null)
        {
            GameObject.Find("Main Camera").GetComponent<Example>().LoadNativeNannerAd();
            GameObject.Find("Main Camera").GetComponent<Example>().LoadRewardAd();
            GameObject.Find("Main Camera").GetComponent<Example>().LoadNativeIntersititialAd();
        }
        #region 装饰
        if (HeadSlotRoot != null)
        {
            // Destroy is deferred to the end of the frame, so removing children inside this loop
            // is fine, and the instance created afterwards is not among them.
            foreach (Transform item in HeadSlotRoot.transform)
            {
                Destroy(item.gameObject);
            }
            GameObject go=Instantiate(HeadPrefabs[HeadIndex], HeadPrefabs[HeadIndex].transform.position, HeadPrefabs[HeadIndex].transform.rotation);
            go.transform.parent = HeadSlotRoot.transform;
            // Setting parent keeps the prefab's world position, so the local position is reset to
            // put the item on the slot's origin.
            go.transform.localPosition = new Vector3(0, 0, 0);
        }
        if (BodySlotRoot != null)
        {
            foreach (Transform item in BodySlotRoot.transform)
            {
                Destroy(item.gameObject);
            }
            GameObject go =Instantiate(BodyPrefabs[BodyIndex], BodyPrefabs[BodyIndex].transform.position, BodyPrefabs[BodyIndex].transform.rotation);
            go.transform.parent = BodySlotRoot.transform;
            go.transform.localPosition = new Vector3(0, 0, 0);
        }
        #endregion
        #region OpenSecne
        // The four scenes named first load nothing extra. "wjjz" adds "wjms". Any other scene adds
        // build index CurrentLevel + 1 (e.g. CurrentLevel 2 loads index 3), while CurrentLevel 16
        // or more goes back to scene 0.
        if (SceneManager.GetActiveScene().name != "tousd")
        {
            if (SceneManager.GetActiveScene().name != "pfsd")
            {
                if (SceneManager.GetActiveScene().name != "shouye")
                {
                    if (SceneManager.GetActiveScene().name != "gqxz")
                    {
                        if (SceneManager.GetActiveScene().name == "wjjz")
                        {
                            AppLogger.onSubStart("666");
                            SceneManager.LoadSceneAsync("wjms", LoadSceneMode.Additive);
                        }
                        else if (CurrentLevel < 16)
                        {
                            AppLogger.onSubStart((CurrentLevel + 1).ToString());
                            SceneManager.LoadSceneAsync(CurrentLevel + 1, LoadSceneMode.Additive);
                        }
                        else
                        {
                            SceneManager.LoadScene(0);
                        }
                    }
                }
            }         
        }      
        #endregion
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void RestartLevel()
	{
        if (SceneManager.GetActiveScene().name == "wjjz")
        {
            // Only the "wjjz" scene awards CoinsPerLevel on restart.
            jinbi += CoinsPerLevel;
        }
		Time.timeScale = 1;
        SavaGame();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void GoToMainMenu()
    {
        if (SceneManager.GetActiveScene().name == "wjjz")
        {
            jinbi += CoinsPerLevel;
        }

        else if (SceneManager.GetActiveScene().name == "SampleScene")
        {
            // Replaying a lower level gives coins but unlocks nothing: CurrentLevel 3 with
            // UnlockedLevel 3 raises it to 4, while CurrentLevel 1 leaves it at 3.
            if(LevelCleared == true)
            {
                jinbi += CoinsPerLevel;
                if (CurrentLevel == UnlockedLevel)
                {
                    UnlockedLevel++;
                }
            }         
        }
		Time.timeScale = 1;
        SavaGame();
        SceneManager.LoadScene(0);
    }

    public void NextLevel()
    {
		Time.timeScale = 1;
        if (CurrentLevel == UnlockedLevel)
        {
            UnlockedLevel++;
        }
        jinbi += CoinsPerLevel;
        // Advanced before saving, so the reloaded SampleScene reads it in Awake and its Start adds
        // the next level's build index.
        CurrentLevel++;
        SavaGame();
		SceneManager.LoadScene("SampleScene");
    }
    public void ShowRewardAd2()
    {
        // The unlock happens only when Example and its rewardAd exist; the save below runs either
        // way.
        if(GameObject.Find("Main Camera").GetComponent<Example>() != null && GameObject.Find("Main Camera").GetComponent<Example>().rewardAd != null)
        {
            Time.timeScale = 1;
            if (CurrentLevel == UnlockedLevel)
            {
                UnlockedLevel++;
            }
            GameObject.Find("Main Camera").GetComponent<Example>().ShowRewardAd();
        }
        SavaGame();
    }

    public void LoadBodyScene()
    {
		Time.timeScale = 1;
        SavaGame();
		SceneManager.LoadScene("pfsd");
    }

    public void LoadHeadScene()
    {
		Time.timeScale = 1;
		SavaGame();
		SceneManager.LoadScene("tousd");
    }

    public void ResetProgress()
    {
        // Only the unlock counter is cleared; jinbi, items and CurrentLevel are kept.
        UnlockedLevel = 0;
        SavaGame();
    }

    public void StartGame()
    {
		Time.timeScale = 1;
		SavaGame();
		SceneManager.LoadScene("gqxz");
    }

    public void SelectLevel(int xh)
    {
		Time.timeScale = 1;
        // xh becomes CurrentLevel, so GameManager.Start in SampleScene then adds build index xh +
        // 1.
        CurrentLevel = xh;
        SavaGame();
		SceneManager.LoadScene("SampleScene");
    }

    public void LoadCraftScene()
    {
		Time.timeScale = 1;
        SavaGame();
		SceneManager.LoadScene("wjjz");
    }

	Save CreateSaveGameObject()
	{
		Save save = new Save();

		save.jinbi = jinbi;
        save.UnlockedLevel = UnlockedLevel;
        save.HeadIndex = HeadIndex;
        save.BodyIndex= BodyIndex;
        // Arrays are reference types, so the Save shares these arrays; SavaGame serializes them at
        // once.
        save.OwnedBodies = OwnedBodies;
        save.OwnedHeads = OwnedHeads;
        save.CurrentLevel = CurrentLevel;
        return save;
	}

	public void SavaGame()
	{
		// Overwrites the whole file with the current state on each call; LoadGame reads the same
		// path.
		File.WriteAllText(Application.persistentDataPath + "/gamesave7.save", JsonUtility.ToJson(CreateSaveGameObject()));
	}



	public void LoadGame()
	{
		if (File.Exists(Application.persistentDataPath + "/gamesave7.save"))
		{
			Save save = null;
			// An ArgumentException from malformed JSON is swallowed, leaving save null, so the
			// current field values are kept rather than replaced.
			try
			{
				save = JsonUtility.FromJson<Save>(File.ReadAllText(Application.persistentDataPath + "/gamesave7.save"));
			}
			catch (System.ArgumentException)
			{
			}
			if (save == null)
			{
				return;
			}

			jinbi = save.jinbi;
            UnlockedLevel = save.UnlockedLevel;
            HeadIndex = save.HeadIndex;
            BodyIndex = save.BodyIndex;
            OwnedBodies = save.OwnedBodies;
            OwnedHeads = save.OwnedHeads;
            CurrentLevel = save.CurrentLevel;
        }
	}

}
