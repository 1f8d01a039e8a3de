/*
 * Review popup that also carries the web view and redirect settings the rating mediator reads.
 */
namespace DRARITEC.Patrol.UI.UserRating
{
    public class FeedbackPopup : BaseReviewPopup
    {
        public UniWebView UniWebView;
        public string LoadingUrl;
        public string RedirectUrl;
        public bool HideAfterRedirect;
    }
}
