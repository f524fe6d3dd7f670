/*
 * Each byte of the range is shifted through a 16-bit register bit by bit, with the polynomial
 * XORed in whenever the top bit leaves; the register starts at the constructor's value and gets no
 * final XOR.
 */
using System;

namespace BT
{
    /// <summary>
    /// CRC-16/CCITT (Polynom 0x1021, MSB zuerst) fuer die ZIV93-Zeilen.
    /// </summary>
    public class Crc16Ccitt
    {
        public enum InitialCrcValue { Zeros = 0, NonZero1 = 0xFFFF, NonZero2 = 0x1D0F }

        const ushort poly = 0x1021;
        ushort initialValue = 0;

        public Crc16Ccitt(InitialCrcValue initialValue)
        {
            this.initialValue = (ushort)initialValue;
        }

        public ushort ComputeChecksumBytes(byte[] bytes, int start, int length)
        {
            ushort crc = initialValue;
            for (int i = start; i < start + length; i++)
            {
                // Example with Zeros as the start value: the single byte 0x01 gives 0x1021.
                crc ^= (ushort)(bytes[i] << 8);
                for (int j = 0; j < 8; j++)
                {
                    if ((crc & 0x8000) != 0)
                        crc = (ushort)((crc << 1) ^ poly);
                    else
                        crc = (ushort)(crc << 1);
                }
            }
            return crc;
        }
    }
}
