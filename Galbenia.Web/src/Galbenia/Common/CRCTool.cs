/*
 * Computes CRC-32 with a 256-entry lookup table. Init fills the table that crctablefast reads, so
 * Init must be called before any checksum is taken.
 */
namespace Galbenia.Common
{
    /// <summary>
    /// CRC校验计算(查表法)
    /// </summary>
    public class CRCTool
    {
        public enum CRCCode
        {
            /// <summary>
            /// CRC-32 (IEEE 802.3，反射多项式0xEDB88320)
            /// </summary>
            CRC32
        }

        private readonly uint[] table = new uint[256];

        /// <summary>
        /// 按算法生成查找表
        /// </summary>
        public void Init(CRCCode code)
        {
            for (uint i = 0; i < 256; i++)
            {
                uint crc = i;
                for (int bit = 0; bit < 8; bit++)
                {
                    // One bit-at-a-time step: shift right, and XOR in the polynomial when the bit
                    // shifted out was 1. Eight steps give the entry for byte i.
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
                table[i] = crc;
            }
        }

        /// <summary>
        /// 计算数据的CRC值
        /// </summary>
        public ulong crctablefast(byte[] data)
        {
            // Starting at all ones and inverting at the end is the standard CRC-32 form. The
            // result fits in 32 bits even though it is returned as ulong.
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                // The low byte of crc XORed with the input byte picks the table entry, and the
                // rest of crc shifts down eight bits.
                crc = table[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFF;
        }
    }
}
