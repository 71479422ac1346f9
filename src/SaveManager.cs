/*
 * Keeps a list of spots where the player failed. Start loads the list for the current scene and
 * places a GameManager.swtu marker at each spot under "swjl". On failure StackPiece sets
 * LastSavedPosition and calls SavaGame, which writes the loaded spots plus the new one as JSON.
 * The endless scene "wjjz" uses one file; other scenes use one file per CurrentLevel.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last SaveManager to wake is the one StackPiece reaches.
    /// </summary>
    public static SaveManager Instance;
    public int SaveCount;
    public Vector3 LastSavedPosition;
    public float[] ObjectXPositions;
    public float[] ObjectYPositions;

    public float[] SavedXPositions; 
    public float[] SavedYPositions; 
    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        LoadGame();
        if (ObjectXPositions!=null && ObjectXPositions.Length!=0)
        {
            for (int i = 0; i < ObjectXPositions.Length; i++)
            {
                Instantiate(GameManager.gameManager.swtu,new Vector3(ObjectXPositions[i], ObjectYPositions[i]),GameManager.gameManager.swtu.transform.rotation).gameObject.transform.parent =GameObject.Find("swjl").transform;
                 
            }
        }
    }

    /// <summary>
    /// Builds arrays one longer than SaveCount's old value, copies the loaded spots and appends the
    /// new one last. With 2 loaded spots, SaveCount becomes 3 and index 2 holds LastSavedPosition.
    /// It relies on SaveCount being at least the loaded array length.
    /// </summary>
    swjlSave CreateSaveGameObject()
    {
        SaveCount++;
        SavedXPositions = new float[SaveCount];
        SavedYPositions = new float[SaveCount];
        if (ObjectXPositions != null && ObjectXPositions.Length!=0)
        {
            for (int i = 0; i < ObjectXPositions.Length; i++)
            {
                SavedXPositions[i] = ObjectXPositions[i];
                SavedYPositions[i] = ObjectYPositions[i];
            }
        }
        SavedXPositions[SaveCount - 1] = LastSavedPosition.x;
        SavedYPositions[SaveCount - 1] = LastSavedPosition.y;
        return new swjlSave()
        {
            Count = SaveCount,
            XPositions = SavedXPositions,
            YPositions = SavedYPositions,
        };
    }

  public void SavaGame()
    {
        string json = JsonUtility.ToJson(CreateSaveGameObject());
        // The endless scene shares one file; other scenes key the file by the selected level CurrentLevel,
        // so each level keeps its own failure spots.
        if (SceneManager.GetActiveScene().name == "wjjz")
        {
            File.WriteAllText(Application.persistentDataPath + "/wjsw1.save", json);
        }
        else
        {
            // CurrentLevel 3, for example, gives "swjl31.save" in persistentDataPath.
            File.WriteAllText(Application.persistentDataPath +"/swjl" +GameManager.gameManager.CurrentLevel +"1.save", json);
        }
    } 
    public void LoadGame()
    {
        if (SceneManager.GetActiveScene().name == "wjjz")
        {
            if (File.Exists(Application.persistentDataPath + "/wjsw1.save"))
            {
                swjlSave swj = ReadSave(Application.persistentDataPath + "/wjsw1.save");
                if (swj != null)
                {
                    this.SaveCount = swj.Count;
                    this.ObjectXPositions = swj.XPositions;
                    this.ObjectYPositions = swj.YPositions;
                }
            }
        }

        else
        {
            if (File.Exists(Application.persistentDataPath + "/swjl" + GameManager.gameManager.CurrentLevel + "1.save"))
            {
                swjlSave swj = ReadSave(Application.persistentDataPath + "/swjl" + GameManager.gameManager.CurrentLevel + "1.save");
                if (swj != null)
                {
                    this.SaveCount = swj.Count;
                    this.ObjectXPositions = swj.XPositions;
                    this.ObjectYPositions = swj.YPositions;
                }
            }
        }
           
    }

    /// <summary>
    /// JsonUtility throws ArgumentException on malformed text; that becomes null, so LoadGame keeps
    /// its current values. Other read errors are not caught.
    /// </summary>
    private swjlSave ReadSave(string path)
    {
        try
        {
            return JsonUtility.FromJson<swjlSave>(File.ReadAllText(path));
        }
        catch (System.ArgumentException)
        {
            return null;
        }
    }

}
