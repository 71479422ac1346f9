/*
 * Runs a shop page for one equipment slot, head or body. Its buttons show three sprite states:
 * ItemSprites[0] unowned, [1] owned and [2] equipped, and the "jg" child text is hidden once an
 * item is owned or equipped. Start reloads the save and paints every button from GameManager's
 * owned array and selected index. onClick changes those values, repaints the same way and saves. A
 * button's index is the item index stored in OwnedHeads/OwnedBodies and HeadIndex/BodyIndex, which
 * GameManager.Start uses to pick prefabs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemShop : MonoBehaviour
{
    #region

    /// <summary>
    /// Selects which GameManager array and index this shop reads and writes.
    /// </summary>
    public enum EquipmentSlot { 头, 身体};

    public GameObject[] ItemButtons;
    public Sprite[] ItemSprites;
    public EquipmentSlot Slot;
    public int[] jiage;
    public Text CoinText;

    #endregion

    // Start is called before the first frame update
    void Start()
    {
        // Reloading makes the buttons match the saved file rather than whatever the shared
        // GameManager held.
        GameManager.gameManager.LoadGame();
        for (int i = 0; i < ItemButtons.Length; i++)
        {
            if(Slot == EquipmentSlot.头)
			{
                // Each non-matching entry sets sprite 0, and a match sets 1 and stops, so the
                // result is 1 if any entry equals i, else 0. Because onClick treats 0 entries as
                // free, button 0 matches whenever any entry is 0.
                for (int j = 0; j < GameManager.gameManager.OwnedHeads.Length; j++)
                {
                    if (i == GameManager.gameManager.OwnedHeads[j])
                    {
                        ItemButtons[i].GetComponent<Image>().sprite = ItemSprites[1];
                        ItemButtons[i].transform.Find("jg").GetComponent<Text>().enabled = false;
                        break;
                    }
                    else
                    {
                        ItemButtons[i].GetComponent<Image>().sprite = ItemSprites[0];
                    }

                }
                // Checked after ownership so the equipped sprite 2 overrides sprite 1.
                if (i == GameManager.gameManager.HeadIndex)
                {
                    ItemButtons[i].GetComponent<Image>().sprite = ItemSprites[2];
                    ItemButtons[i].transform.Find("jg").GetComponent<Text>().enabled = false;
                }
            }
            if(Slot == EquipmentSlot.身体)
			{
                for (int j = 0; j < GameManager.gameManager.OwnedBodies.Length; j++)
                {
                    if (i == GameManager.gameManager.OwnedBodies[j])
                    {
                        ItemButtons[i].GetComponent<Image>().sprite = ItemSprites[1];
                        ItemButtons[i].transform.Find("jg").GetComponent<Text>().enabled = false;
                        break;
                    }
                    else
                    {
                        ItemButtons[i].GetComponent<Image>().sprite = ItemSprites[0];
                        Debug.Log(i);
                    }

                }
                if (i == GameManager.gameManager.BodyIndex)
                {
                    ItemButtons[i].GetComponent<Image>().sprite = ItemSprites[2];
                    ItemButtons[i].transform.Find("jg").GetComponent<Text>().enabled = false;
                }
            }          
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame so a purchase shows the new balance with no extra call.
        CoinText.text = GameManager.gameManager.jinbi.ToString();
    }

    public void onClick(int btxh)
    {
        if (ItemButtons[btxh].GetComponent<Image>().sprite == ItemSprites[0])//如果点击的按钮未被选中
        {
            if (GameManager.gameManager.jinbi >= jiage[btxh])//如果金币数足够
            {
                // Sprite 2 also makes the sprite-1 branch below skip this button on the same
                // click.
                ItemButtons[btxh].GetComponent<Image>().sprite = ItemSprites[2];
                GameManager.gameManager.jinbi -= jiage[btxh];//将金币扣除
                if (Slot == EquipmentSlot.头)
				{
                    // Scanning starts at index 1 and fills the first 0 entry with btxh; entry 0 is
                    // never written here.
                    for (int i = 1; i < GameManager.gameManager.OwnedHeads.Length; i++)
                    {
                        if (GameManager.gameManager.OwnedHeads[i] == 0)
                        {
                            GameManager.gameManager.OwnedHeads[i] = btxh;
                            break;

                        }
                    }
                    GameManager.gameManager.HeadIndex = btxh;
                }          
                if(Slot == EquipmentSlot.身体)
				{
                    for (int i = 1; i < GameManager.gameManager.OwnedBodies.Length; i++)
                    {
                        if (GameManager.gameManager.OwnedBodies[i] == 0)
                        {
                            GameManager.gameManager.OwnedBodies[i] = btxh;
                            break;
                        }
                    }
                    GameManager.gameManager.BodyIndex = btxh;
                }

            }
            // Saved even when jinbi was too low and nothing changed.
            GameManager.gameManager.SavaGame();
        }
        // Clicking an owned item only equips it; no jinbi is spent.
        if (ItemButtons[btxh].GetComponent<Image>().sprite == ItemSprites[1])//如果点击的按钮已经被选中
        {
            Debug.Log(btxh);
            ItemButtons[btxh].GetComponent<Image>().sprite = ItemSprites[2];
            if (Slot == EquipmentSlot.头)
			{
                GameManager.gameManager.HeadIndex = btxh;
            }
			if(Slot == EquipmentSlot.身体)
			{
                GameManager.gameManager.BodyIndex = btxh;
            }
            
        }
        // Repaints every button from the updated arrays and indices, so the previously equipped
        // item drops back to sprite 1 and the sprites set above are recomputed from stored data.
        for (int i = 0; i < ItemButtons.Length; i++)
        {
            if(Slot == EquipmentSlot.头)
			{
                for (int j = 0; j < GameManager.gameManager.OwnedHeads.Length; j++)
                {
                    if (i == GameManager.gameManager.OwnedHeads[j])
                    {
                        ItemButtons[i].GetComponent<Image>().sprite = ItemSprites[1];
                        ItemButtons[i].transform.Find("jg").GetComponent<Text>().enabled = false;
                        break;
                    }
                    else
                    {
                        ItemButtons[i].GetComponent<Image>().sprite = ItemSprites[0];
                    }
                }
                if (i == GameManager.gameManager.HeadIndex)
                {
                    ItemButtons[i].GetComponent<Image>().sprite = ItemSprites[2];
                    ItemButtons[i].transform.Find("jg").GetComponent<Text>().enabled = false;
                }
            }
            if( Slot == EquipmentSlot.身体)
			{
                for (int j = 0; j < GameManager.gameManager.OwnedBodies.Length; j++)
                {
                    if (i == GameManager.gameManager.OwnedBodies[j])
                    {
                        ItemButtons[i].GetComponent<Image>().sprite = ItemSprites[1];
                        ItemButtons[i].transform.Find("jg").GetComponent<Text>().enabled = false;
                        break;
                    }
                    else
                    {
                        ItemButtons[i].GetComponent<Image>().sprite = ItemSprites[0];
                    }
                }
                if (i == GameManager.gameManager.BodyIndex)
                {
                    ItemButtons[i].GetComponent<Image>().sprite = ItemSprites[2];
                    ItemButtons[i].transform.Find("jg").GetComponent<Text>().enabled = false;
                }
            }          
        }
        GameManager.gameManager.SavaGame();
    }
}
