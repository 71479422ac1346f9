/*
 * Runs the level-selection pages: buttons above UnlockedLevel are disabled, and the container
 * yemian slides vertically to PageIndex times PageOffset, starting on the page with the highest
 * unlocked level.
 */
using UnityEngine;
using UnityEngine.UI;

public class fanye : MonoBehaviour
{
    public GameObject yemian;
    public int PageIndex;
    public Button[] LevelButtons;
    public float PageOffset = 1560;
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < LevelButtons.Length; i++)
        {
            if (i > GameManager.gameManager.UnlockedLevel)
            {
                LevelButtons[i].interactable = false;
            }
        }
        // Four levels per page: UnlockedLevel 5 gives page 1, so y = 1560; 16 or more keeps the
        // serialized PageIndex.
        if (GameManager.gameManager.UnlockedLevel < 4)
        {
            PageIndex = 0;
        }
        else if (GameManager.gameManager.UnlockedLevel < 8)
        {
            PageIndex = 1;
        }
        else if (GameManager.gameManager.UnlockedLevel < 12)
        {
            PageIndex = 2;
        }
        else if (GameManager.gameManager.UnlockedLevel < 16)
        {
            PageIndex = 3;
        }
        yemian.transform.localPosition =new Vector3(0f, PageOffset * PageIndex, 0f);
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Moves at most 30 units per fixed step toward the target, so page changes animate instead
        // of jumping.
        yemian.transform.localPosition = Vector3.MoveTowards(yemian.transform.localPosition, new Vector3(0f, PageOffset * PageIndex, 0f),30f);
    }

    public void PreviousPage()
	{
        if (PageIndex > 0)
        {
            PageIndex -= 1;
        }
       
	}

    public void NextPage()
    {
        if (PageIndex < 3)
        {
            PageIndex += 1;
        }

    }
}
