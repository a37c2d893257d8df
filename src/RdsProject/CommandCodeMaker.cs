/*
 * Builds the byte sequences sent as commands. Several methods return fixed short sequences as new
 * arrays, one returns a 127-byte counting sequence, and makeSettingChangeCode packs a Setting
 * object into a 32-byte frame. The frame builder reads each field through Setting getters and
 * turns hex text into bytes with HexTranslator.idToByte. Its tail is a path of gid and sid bytes
 * built by toPathBytes, followed by 0xFF padding from makeEmptyPathBytes. Each call allocates a
 * fresh array, so callers may change the result without affecting later calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace RdsProject
{
    public class CommandCodeMaker
    {
        public static byte[] makeSettingLoadingCode()
        {
            byte[] commandCode = { 0xFF, 0xFF, 0xFF, 0x55, 0xAA, 0xBB, 0xFE };

            return commandCode;
        }

        public static byte[] makeResetSettingCode()
        {
            byte[] commandCode = { 0xFF, 0xFF, 0xFF, 0x55, 0xAA, 0xBB, 0xFF };

            return commandCode;
        }

        public static byte[] makeOpenSettingModeCode()
        {
            byte[] commandCode = new byte[127];

            // Writes i at index i-1, so the 127 bytes run 0x01, 0x02, ... 0x7F with no fixed
            // header.
            for (int i = 1; i <= commandCode.Length; i++ )
                commandCode[i-1] = (byte)i; 
            
            return commandCode;
        }

        public static byte[] makeCloseSettingModeCode()
        {
            byte[] commandCode = { 0xFF, 0xFF, 0xFF, 0x55, 0xCC };
            return commandCode; 
        }

        public static byte[] makeProductInfoLoadingCode()
        {
            byte[] commandCode = { 0xFF, 0xFF, 0xFF, 0x55, 0xAA, 0xBB, 0xFD };

            return commandCode;
        }

        /// <summary>
        /// Packs a Setting into a fixed 32-byte frame: bytes 0 to 11 hold the header and fields,
        /// byte 12 the path length, and bytes 13 to 31 the path followed by 0xFF padding.
        /// </summary>
        public static byte[] makeSettingChangeCode(Setting _setting)
        {
            byte[] commandCode = new byte[32];
            byte b;

            //最後置數據長度 = 32 byte

            //數據長度
            commandCode[0] = 0xFE;

            //介面速率
            commandCode[1] = (byte)_setting.getInterfaceRate();

            // The gid needs at least four hex characters, or Substring throws; only the first four
            // are used, giving bytes 2 and 3 in text order, e.g. "1234" gives 0x12, 0x34.
            byte[] bytes=toBytes(_setting.getGid());

            commandCode[2] = bytes[0];
            commandCode[3] = bytes[1];

            //閱讀器ID
            commandCode[4] = HexTranslator.idToByte(_setting.getSid());

            //保留段
            commandCode[5] = 0x00;

            //通訊速率
            commandCode[6] = (byte)_setting.getTransRate();

            //工作頻率
            int wf = (int)(_setting.getWorkingFrequency() * 1000);

            // The frequency times 1000, truncated to int, goes big-endian into bytes 7 to 9;
            // BitConverter yields little-endian order on a little-endian machine, hence the
            // reversed indices. Example: 123.456 becomes 123456 = 0x01E240, written as 0x01, 0xE2,
            // 0x40, and the top byte is dropped.
            byte[] wf_array = BitConverter.GetBytes(wf);
            commandCode[7] = wf_array[2];
            commandCode[8] = wf_array[1];
            commandCode[9] = wf_array[0];

            //發射功率及工作模式
            BitArray bits = new BitArray(8);

            // When copied, BitArray bit 0 becomes the least significant bit of byte 10, so a power
            // of 0 to 7 fills bits 0 to 2, bits 3 to 5 stay clear, and a mode of 0 to 3 fills bits
            // 6 and 7. Example: power 5 and mode 3 give 0b11000101 = 0xC5.
            int pw = _setting.getSendPower();

            bits.Set(2, ((pw / 4) == 1));
            bits.Set(1, ((pw / 2) % 2 == 1));
            bits.Set(0, ((pw % 2) == 1));

            bits.Set(5, false);
            bits.Set(4, false);
            bits.Set(3, false);

            int wm = _setting.getWorkingMode();
            bits.Set(7, ((wm / 2) == 1));
            bits.Set(6, (wm % 2) == 1);

            bits.CopyTo(commandCode, 10);

            //保留段
            commandCode[11]=0x00;

            // After the length byte at index 12, 19 bytes remain for the path and its padding.
            int pathLength = commandCode.Length - 13;

            //UID鏈長度
            byte[] path = toPathBytes(_setting.getGidPath(), _setting.getSidPath());
            // A path longer than 19 bytes makes the CopyTo below throw, because the frame size is
            // fixed.
            commandCode[12] = (byte)path.Length;

            //UID鏈
            path.CopyTo(commandCode, 13);

            //保存空的UID鏈
            int emptyPathSize = pathLength - path.Length;

            // Fills every unused slot with 0xFF, so the frame is always exactly 32 bytes.
            byte[] otherPath = makeEmptyPathBytes(emptyPathSize);

            otherPath.CopyTo(commandCode, 13 + path.Length);
           
            return commandCode;
        }

        /// <summary>
        /// 將gid文字轉成2個byte.
        /// </summary>
        /// <param name="gid"></param>
        /// <returns></returns>
        private static byte[] toBytes(string gid)
        {
            byte[] toBytes = new byte[2];

            string g1 = gid.Substring(0, 2);
            string g2 = gid.Substring(2, 2);

            toBytes[0] = HexTranslator.idToByte(g1);
            toBytes[1] = HexTranslator.idToByte(g2);

            return toBytes;
        }

        /// <summary>
        /// Uses the same first-four-character split as toBytes, but keeps the pairs as text so
        /// toPathBytes can convert them together with the sid parts in one pass.
        /// </summary>
        private static string[] splitGid(string gid)
        {
            string chunk1 = gid.Substring(0, 2);
            string chunk2 = gid.Substring(2, 2);

            string[] chunks = { chunk1, chunk2 };

            return chunks;
        }

        /// <summary>
        /// 將sid路徑以'-'分割
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        private static string[] splitSid(string sid)
        {
            // A sid path with no '-' yields one chunk, and each chunk is later parsed as one byte,
            // so "01-0A" gives 0x01 and 0x0A.
            string[] chunks = sid.Split('-');
            return chunks;
        }

         /// <summary>
        /// 將gid及sid路徑轉成byte陣列
        /// </summary>
        /// <param name="gids"></param>
        /// <param name="sidPaths"></param>
        /// <returns></returns>
        public static byte[] toPathBytes(List<string> gids,List<string> sidPaths)
        {
            // Each gid entry emits FF, its two gid pairs and its sid parts, pairing gids[i] with
            // sidPaths[i], so sidPaths needs at least as many entries as gids. Example: gids
            // ["1234"] and sidPaths ["01-02"] give FF 12 34 01 02, five bytes; empty lists give an
            // empty array.
            List<string> c = new List<string>();
            int size = gids.Count;
            for (int i = 0; i <= size - 1; i++)
            {
                c.Add("FF");

                string gid = gids[i];
                string[] gidChunk = splitGid(gid);

                c.AddRange(gidChunk);

                string sid = sidPaths[i];
                string[] sidChunk = splitSid(sid);

                c.AddRange(sidChunk);
            }

            byte[] bytes = new byte[c.Count];
            for (int i = 0; i <= c.Count-1; i++)
            {
                bytes[i] = HexTranslator.idToByte( c[i]);
            }

            return bytes;
        }

        public static byte[] makeEmptyPathBytes(int size)
        {
            byte[] emptyPathBytes = new byte[size];

            // A size of zero returns an empty array.
            for (int i = 0; i <= size - 1; i++)
            {
                emptyPathBytes[i] = 0xff; 
            }

            return emptyPathBytes;
        }
    }
}
