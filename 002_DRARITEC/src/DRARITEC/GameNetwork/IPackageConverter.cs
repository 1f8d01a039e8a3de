/*
 * Converts such messages to bytes and back again.
 */
namespace DRARITEC.GameNetwork
{
    public interface IPackageConverter
    {
        byte[] ConvertToBytes(IMessageToBsonConvertable package);
        IMessageToBsonConvertable ConvertToPackageFromBytes(byte[] bytes);
    }
}
