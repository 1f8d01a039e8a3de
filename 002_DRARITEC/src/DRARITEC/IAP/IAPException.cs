using System;

namespace DRARITEC.IAP
{
    /// <summary>
    /// Thrown by IAPManager when a purchase or restore is started in a state that does not allow it.
    /// </summary>
    public class IAPException : Exception
    {
        public IAPException(string message) : base(message)
        {
        }
    }
}
