/*
 * Carries an error code, message and reason; ToString places the code in parentheses after the
 * message.
 */
namespace DRARITEC.VK
{
    /// <summary>
    /// Represents Vkontakte Error
    /// </summary>
    public class VKError
    {
        public int ErrorCode { get; set; }

        public string Message { get; set; }

        public string Reason { get; set; }

        public override string ToString()
        {
            return string.Format("{0} ({1}). Reason: {2}", Message, ErrorCode, Reason);
        }
    }
}
