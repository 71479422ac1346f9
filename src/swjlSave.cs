/// <summary>
/// Serializable record of a count plus parallel X and Y float arrays.
/// </summary>
[System.Serializable]
public class swjlSave
{
    public int Count;
    public float[] XPositions;
    public float[] YPositions;
}
