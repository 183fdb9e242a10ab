/*
 * Frames bytes for SLIP: END and ESC bytes inside the data are replaced by two-byte escape pairs,
 * and a single END byte closes the frame.
 */
using System.Collections.Generic;
using Garlelio.Core.Communication.Network.Interfaces;


namespace Garlelio.Core.Communication.Network
{
    public class SlipProcessor : ISlipProcessor
    {
        private const byte SLIP_END = 0xc0;
        private const byte SLIP_ESC = 0xdb;
        private const byte SLIP_ESC_END = 0xdc;
        private const byte SLIP_ESC_ESC = 0xdd;

        public byte[] Encode(byte[] buffer)
        {
            List<byte> bufferEncoded = new List<byte>();

            if (buffer != null)
            {
                foreach (var b in buffer)
                {
                    switch (b)
                    {
                        case SLIP_END:
                            bufferEncoded.Add(SLIP_ESC);
                            bufferEncoded.Add(SLIP_ESC_END);
                            break;

                        case SLIP_ESC:
                            bufferEncoded.Add(SLIP_ESC);
                            bufferEncoded.Add(SLIP_ESC_ESC);
                            break;

                        default:
                            bufferEncoded.Add(b);
                            break;
                    }
                }

                // One END marks the end of the whole frame. A null input returns an empty array
                // with no terminator.
                bufferEncoded.Add(SLIP_END);
            }

            return bufferEncoded.ToArray();
        }

        public byte[] Decode(byte[] buffer)
        {
            return new byte[0];
        }
    }
}
