/*
 * Enqueues a step that fetches the current user and finishes successfully with it, even if null.
 */
namespace DRARITEC.VK.iOS
{
    class CurrentUserInfoRequest : RequestImpl<UserInfo>
    {
        public CurrentUserInfoRequest()
        {
            MessageQueue.Enqueue(() =>
            {
                var info = IosHelper.GetCurrentUserInfo();
                Finish(info);
            });
        }
    }
}
