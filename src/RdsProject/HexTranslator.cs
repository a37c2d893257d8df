/*
 * Converts between text, bytes and hex notation for display and for building commands. Instance
 * methods encode plain text with a shared ASCIIEncoding and format bytes as space-separated
 * "0x"-prefixed pairs. toByteArrayWithoutHead parses that display form back into bytes. The static
 * idToByte and hexCharToInt parse hex text into a byte, and CommandCodeMaker also uses them.
 * hexCharToInt shows a message box on a character it cannot read, so parsing can open UI.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace RdsProject
{
    public class HexTranslator
    {
        /// <summary>
        /// ASCIIEncoding turns characters outside 0 to 127 into '?' when encoding.
        /// </summary>
        private ASCIIEncoding encoding = new ASCIIEncoding();

        public byte[] toByteArray(string s)
        {
            return encoding.GetBytes(s);
        }

        public string toString(byte[] byteArray)
        {
            return encoding.GetString(byteArray);
        }

        /// <summary>
        /// Each byte becomes two uppercase digits with a "0x" prefix and a trailing space, e.g.
        /// {10, 255} gives "0x0A 0xFF ".
        /// </summary>
        public string toHexStringWithHead(byte[] buffer)
        {
            StringBuilder showString = new StringBuilder();

            foreach (byte aByte in buffer)
            {
                String tempHex=toHexString(aByte);
                showString.Append(addHead(tempHex));
                showString.Append(' ');
            }

            return showString.ToString();
        }

        public string toHexString(byte b)
        {
            string hex = Convert.ToString(b, 16).ToUpper();

            if (hex.Length == 1)
            {
                return "0"+hex;
            }
            else
            {
                return hex;
            }
        }
        public string transToHex(string s)
        {
            byte[] buffer = toByteArray(s);

            StringBuilder showString= new StringBuilder();

            foreach (byte aByte in buffer)
            {
                // Unlike toHexStringWithHead, the digits stay lowercase here; addHead adds the
                // missing leading zero, so 'J' (74 = 0x4a) becomes "0x4a ".
                showString.Append(addHead(Convert.ToString(aByte, 16)));
                showString.Append(' ');
            }

            return showString.ToString();
        }

        public static string addHead(string s)
        {

            if (s.Length == 1)
            {
                return "0x0"+s;
            }
            else
            {
                return "0x"+s;
            }
        }

        /// <summary>
        /// 將16進位文字轉成byte值。
        /// </summary>
        /// <param name="id">16進位文字</param>
        /// <returns>轉換後的byte值</returns>
        public static byte idToByte(string id)
        {
            // Reads digits left to right, weighted by powers of 16, e.g. "1F" gives 1*16 + 15 =
            // 31; the byte cast keeps only the low eight bits, so "100" yields 0.
            int value = 0;
            char[] array = id.ToCharArray();

            for (int x = 0; x < array.Length; x++)
            {
                value += hexCharToInt(array[x]) * (int)Math.Pow(16, array.Length - 1 - x);
            }

            return (byte)value;
        }

        private static int hexCharToInt(char c)
        {
            switch (c)
            {
                case '0': return 0;
                case '1': return 1;
                case '2': return 2;
                case '3': return 3;
                case '4': return 4;
                case '5': return 5;
                case '6': return 6;
                case '7': return 7;
                case '8': return 8;
                case '9': return 9;
                case 'A':
                case 'a': return 10;
                case 'B':
                case 'b': return 11;
                case 'C':
                case 'c': return 12;
                case 'D':
                case 'd': return 13;
                case 'E':
                case 'e': return 14;
                case 'F':
                case 'f': return 15;
                default:
                    MessageBox.Show("ID 轉換失敗", "Tip", MessageBoxButtons.OK);
                    return -1; //任何無法處理的狀況為-1
            }
        }
        
        public byte[] toByteArrayWithoutHead(string hexString)
        {
            string[] chunks = hexString.Split(' ');

            // A trailing separator, as toHexStringWithHead writes, leaves an empty last chunk that
            // is dropped here; input "" yields an empty array.
            int size = chunks.Length - 1;

            if (chunks[size] == "")
                size--;

            byte[] bytes = new byte[size + 1];

            for (int i = 0; i <= size; i++)
            {
                string chunk = chunks[i];

                char[] charChunk = chunk.ToCharArray();

                // Only the last two characters of each chunk are parsed, so "0x1F" and "1F" both
                // give 0x1F.
                char c1 = charChunk[chunk.Length-2];

                char c2 = charChunk[chunk.Length-1];

                string id=c1+""+c2;

                byte value = idToByte(id); 

                bytes[i] = value; 
            }

            return bytes; 
        }
    }
}
