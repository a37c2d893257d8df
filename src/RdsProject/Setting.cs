/*
 * Holds device settings, built either from defaults or by decoding a byte array at fixed offsets,
 * and exposes each value through get/set pairs. The byte-array constructor reads the scalar
 * fields, unpacks one flag byte into send power and working mode, and then calls setPaths to split
 * a trailing variable-length block into routes. gidPath and sidPath are filled in step, both there
 * and by addPath, so entry i of each list describes the same route.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace RdsProject
{
    public class Setting
    {
        /// <summary>
        /// One shared translator that turns each byte into hex text for gid, sid and the path
        /// entries.
        /// </summary>
        HexTranslator trans = new HexTranslator();
        private int interfaceRate;//9600,19200,38400,57600,115200
        //0x03          0x04        0x05     0x06      0x07

        private string gid;//global id

        private string sid;

        private int transRate;//2.4,4.8,9.6,0,19.2,38.4,57.6

        //需要换算
        private double workingFrequency;

        private int sendPower;//0,1,2,3

        private int workingMode;//透明传输,信标传输,
        /// <summary>
        /// Kept parallel with sidPath: gidPath[i] is a route's gid, and sidPath[i] is that route's
        /// sids joined with "-".
        /// </summary>
        private List<string> gidPath=new List<string>();
        private List<string> sidPath = new List<string>();

        public Setting()
        {
            interfaceRate = 3;
            gid = "FFFF";
            sid = "FF";
            transRate = 3;
            workingFrequency = 434.0;
            sendPower = 0;
            workingMode = 0;
        }

        /// <summary>
        /// Offsets are relative to head. +0 is the interface code, +1..+2 the gid, +3 the sid, +5
        /// the transfer code, +6..+8 the frequency, +9 the flags, +11 the path length and +12
        /// onward the path bytes. Bytes +4 and +10 are not read.
        /// </summary>
        public Setting(byte[] settingByteArray )
        {
            int head=0;
            // An optional leading 0x53 is skipped by shifting every later offset by one, so the
            // same parsing works with or without it.
            if (settingByteArray[head] == 0x53)
            {
                head = 1;
            }
            this.interfaceRate = settingByteArray[head];
            // The gid is built from two bytes, high byte first, so its text is the hex of +1
            // followed by the hex of +2.
            this.gid = trans.toHexString(settingByteArray[head+1]) + trans.toHexString(settingByteArray[head+2]);
            this.sid = trans.toHexString(settingByteArray[head+3]);
            this.transRate = settingByteArray[head+5];
            // The three bytes form a big-endian integer in thousandths. For example, 0x06 0x9F
            // 0x50 gives 393216 + 40704 + 80 = 434000, which becomes 434.0 after the division.
            workingFrequency = settingByteArray[head + 6]*Math.Pow(16,4) + settingByteArray[head + 7] * Math.Pow(16, 2)
                + settingByteArray[head + 8];
            workingFrequency /= 1000;

            // BitArray index 0 is the least significant bit. For example, 0xC5 (11000101) gives
            // sendPower 1 + 4 = 5 from bits 0 to 2, and workingMode 1 + 2 = 3 from bits 6 and 7.
            BitArray bit = new BitArray(new byte[] { settingByteArray[head + 9] });
            sendPower = 0;
            if (bit[0])
                sendPower += 1;
            if (bit[1])
                sendPower += 2;
            if (bit[2])
                sendPower += 4;

            workingMode = 0;
            if (bit[6])
                workingMode += 1;
            if (bit[7])
                workingMode += 2;

            setPaths(settingByteArray, head);
        }

        /// <summary>
        /// Path bytes form repeated groups of 0xFF, two gid bytes, and then zero or more sid bytes.
        /// For example, FF 12 34 01 02 FF 56 78 03 with a length of 9 yields gids for 12 34 and 56
        /// 78, and sids "01-02" and "03" (as hex text).
        /// </summary>
        private void setPaths(byte[] settingByteArray, int head)
        {
            // A length of 0 skips the loop and leaves both lists empty.
            int pathBytesNumbers=settingByteArray[head + 11];
            bool isGidOrNot = false;
            int routeIndex=0;
            for (int index = head + 12; index <= head + 12 + pathBytesNumbers - 1; index++)
            {
                // This check comes before the sid step so that a 0xFF closes the current route and
                // is never stored as a sid.
                if (settingByteArray[index] == 0xFF)
                {
                    if (isGidOrNot)
                    {                        
                        isGidOrNot = false;
                        routeIndex++;
                    }
                }

                if (isGidOrNot)
                {
                    string tempString =trans.toHexString(settingByteArray[index]);
                    // The first sid of a route adds a new entry. Each later sid is appended to
                    // that entry after a "-".
                    if (sidPath.Count == routeIndex)
                    {
                        sidPath.Add(tempString);
                    }
                    else
                    {
                        sidPath[routeIndex] = sidPath[routeIndex] + "-" + tempString;
                    }
                }

                if (settingByteArray[index] == 0xFF)
                {
                    string gidTemp =trans.toHexString(settingByteArray[index + 1]) + trans.toHexString(settingByteArray[index + 2]);
                    gidPath.Add(gidTemp);
                    // Together with the loop's own increment, this moves past both gid bytes, so
                    // the next byte read is the route's first sid.
                    index += 2;
                    isGidOrNot = true;
                }
            }
        }

        public int getInterfaceRate()
        {
            return interfaceRate;
        }

        public void setInterfaceRate(int _interfaceRate)
        {
            interfaceRate = _interfaceRate;
        }

        public string getGid()
        {
            return gid;
        }

        public void setGid(string _gid)
        {
            gid = _gid;
        }

        public string getSid()
        {
            return sid;
        }

        public void setSid(string _sid)
        {
            sid = _sid;
        }

        public int getTransRate()
        {
            return transRate;
        }

        public void setTransRate(int _transRate)
        {
            transRate = _transRate;
        }

        public double getWorkingFrequency()
        {
            return workingFrequency;
        }

        public void setWorkingFrequency(double _workingFrequency)
        {
            workingFrequency = _workingFrequency;
        }

        public void setSendPower(int _sendPower)
        {
            sendPower = _sendPower;
        }

        public int getSendPower()
        {
            return sendPower;
        }

        public int getWorkingMode()
        {
            return workingMode;
        }

        public void setWorkingMode(int _workingMode)
        {
            workingMode = _workingMode;
        }

        /// <summary>
        /// Adding to both lists together keeps them the same length, so their indexes stay paired.
        /// </summary>
        public void addPath(string gid, string sid)
        {
            this.gidPath.Add(gid);
            this.sidPath.Add(sid);
        }

        /// <summary>
        /// Returns the live list rather than a copy, so any change the caller makes alters this
        /// Setting.
        /// </summary>
        public List<string> getGidPath()
        {
            return gidPath;
        }

        public List<string> getSidPath()
        {
            return sidPath;
        }


    }
}
