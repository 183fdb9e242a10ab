/*
 * Declares paired Encode and Decode operations, each mapping one byte array to another.
 */
namespace Garlelio.Core.Communication.Network.Interfaces
{
    public interface ISlipProcessor
    {
        byte[] Encode(byte[] buffer);
        byte[] Decode(byte[] buffer);
    }
}
