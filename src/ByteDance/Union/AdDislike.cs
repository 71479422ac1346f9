/*
 * Wraps an Android ad object: ShowDislikeDialog calls its showDislikeDialog method by name, and
 * SetDislikeInteractionCallback wraps the C# listener in a DislikeInteractionCallback and passes
 * that to setDislikeInteractionCallback. The constructor is internal, so instances are created
 * only inside this assembly.
 */
using UnityEngine;

namespace ByteDance.Union
{

    public sealed class AdDislike 
    {
        private readonly AndroidJavaObject ad;
        internal AdDislike(AndroidJavaObject ad)
        {
            this.ad = ad;
        }

        /// <summary>
        /// 显示dislike 弹窗 
        /// </summary>
        public void ShowDislikeDialog()
        {
            ad.Call("showDislikeDialog");
        }

        /// <summary>
        /// 设置dislike 交互 ，设置不喜欢后的反馈，当用户选择关闭广告后，在关闭时展示该回调， 展示从服务器下发的不喜欢选项，用户选中后，选项的id和value会回传给回调
        /// </summary>
        /// <param name="listener"></param>
        public void SetDislikeInteractionCallback(IDislikeInteractionListener listener)
        {
            DislikeInteractionCallback callback = new DislikeInteractionCallback(listener);
            ad.Call("setDislikeInteractionCallback", callback);
        }


    }
}
