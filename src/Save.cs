/*
 * Serializable snapshot of GameManager progress that SavaGame writes and LoadGame reads.
 */
using UnityEngine;

[System.Serializable]
public class Save
{
    public int CurrentLevel;
    public int jinbi;
    public int UnlockedLevel;
    public int HeadIndex;
    public int BodyIndex;
    public int[] OwnedHeads;
    public int[] OwnedBodies;
}
