namespace ByteDance.Union
{
    /// <summary>
    /// Told which dislike option the user picked on an ad: the option's id and value.
    /// </summary>
    public interface IDislikeInteractionListener
    {
        void OnSelected(int id, string value);
    }
}
