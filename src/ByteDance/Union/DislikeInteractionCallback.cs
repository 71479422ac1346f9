using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// The proxy that the Android side calls back when the user picks a dislike option; it hands the
    /// option's id and value to the listener.
    /// </summary>
    internal sealed class DislikeInteractionCallback : AndroidJavaProxy
    {
        private readonly IDislikeInteractionListener listener;

        public DislikeInteractionCallback(IDislikeInteractionListener listener)
            : base("DislikeInteractionCallback")
        {
            this.listener = listener;
        }

        public void onSelected(int id, string value)
        {
            listener.OnSelected(id, value);
        }
    }
}
