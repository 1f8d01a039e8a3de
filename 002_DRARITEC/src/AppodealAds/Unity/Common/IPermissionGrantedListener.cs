/*
 * Callbacks that each receive an integer result for a storage or location permission request.
 */
namespace AppodealAds.Unity.Common
{
    public interface IPermissionGrantedListener
    {
        void writeExternalStorageResponse(int result);

        void accessCoarseLocationResponse(int result);
    }
}
