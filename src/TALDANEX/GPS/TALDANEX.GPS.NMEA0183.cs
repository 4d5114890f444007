/*
 * Reads NMEA 0183 sentences from a serial port and parses each one into a public struct field that
 * callers read afterwards. Set must run first, because it creates the SerialPort that Open,
 * Readline and Close use. A line read from the port is then passed to Transinfo. Transinfo
 * switches the thread to the invariant culture and dispatches on the five characters after the
 * leading '$' to one parser per sentence type. Each parser splits the sentence on commas and turns
 * empty fields into 0 or a fixed string; most of them write into their struct in place, so fields
 * a sentence does not set keep their earlier values. GSV sentences are also spread into the
 * twelve-slot m_Satinfo array, whose write position the private index i carries from one call to
 * the next.
 */
namespace TALDANEX.GPS
{
    using System;

    public class NMEA0183
    {
        /// <summary>
        /// Each sentence struct is a value-type field, so the parsers assign its members directly
        /// in this object's storage. A caller that copies one of these fields gets a snapshot that
        /// later calls to Transinfo do not change.
        /// </summary>
        public GPGGA Gpgga = new GPGGA();
        public GPGLL Gpgll = new GPGLL();
        public GPGSA Gpgsa = new GPGSA();
        public GPGSV Gpgsv = new GPGSV();
        public GPRMC Gprmc = new GPRMC();
        public GPVTG Gpvtg = new GPVTG();
        /// <summary>
        /// Next slot of m_Satinfo to be written. Only GPGSVtransinfo changes it: it steps by one
        /// per satellite and jumps to the start slot that matches each sentence's number.
        /// </summary>
        private int i = 0;
        public PGRMB Pgrmb = new PGRMB();
        public PGRME Pgrme = new PGRME();
        public PGRMF Pgrmf = new PGRMF();
        public PGRMM Pgrmm = new PGRMM();
        public PGRMT Pgrmt = new PGRMT();
        public PGRMV Pgrmv = new PGRMV();
        /// <summary>
        /// Used by GPGLLtransinfo to turn degrees into radians. The other radian conversions use
        /// the literal 3.1415926535897931, which is the same double value.
        /// </summary>
        private const double Pi = Math.PI;
        /// <summary>
        /// Stays null until Set runs, so Open, Readline and Close must be called after Set.
        /// </summary>
        private System.IO.Ports.SerialPort m_Sp;
        /// <summary>
        /// Holds at most twelve satellites, four per GSV sentence over three sentences. Every entry
        /// starts as an all-zero struct.
        /// </summary>
        public SATINFO[] m_Satinfo = new SATINFO[12];
        /// <summary>
        /// Records whether Open or Close ran last. Only those two methods set it; it does not
        /// follow the port's own state.
        /// </summary>
        public bool SpActive = false;

        public void Close()
        {
            // SpActive is cleared only after Close returns, so if Close throws, the flag stays
            // true.
            this.m_Sp.Close();
            this.SpActive = false;
        }

        /// <summary>
        /// Parses a GGA fix sentence into Gpgga. Latitude and longitude stay in decimal degrees
        /// here, while the GLL, RMC and PGRMF parsers convert theirs to radians. Fields 10 and 12
        /// are not read; in a GGA sentence they hold the unit letters that follow the values in
        /// fields 9 and 11.
        /// </summary>
        private void GPGGAtransinfo(string S)
        {
            // Field 1 is hhmmss, possibly with decimals, and only the first six characters are
            // used: "123519.00" becomes "12:35:19". This block is outside any try, so a non-empty
            // time shorter than six characters throws out of Transinfo.
            if (S.Split(new char[] { ',' })[1] == "")
            {
                this.Gpgga.UTCTime = "00:00:00";
            }
            else
            {
                this.Gpgga.UTCTime = S.Split(new char[] { ',' })[1].Substring(0, 2) + ":" + S.Split(new char[] { ',' })[1].Substring(2, 2) + ":" + S.Split(new char[] { ',' })[1].Substring(4, 2);
            }
            // A parse failure stops this block at that field, and the later position fields keep
            // their previous values. The hemisphere and status reads after the catch still run.
            try
            {
                if (S.Split(new char[] { ',' })[2] == "")
                {
                    this.Gpgga.Latitude = 0.0;
                }
                else
                {
                    // Latitude is "ddmm.mmmm": two degree digits, then the minutes with any number
                    // of decimals. For example, "3015.1234" gives 30 + 15.1234/60 = 30.25206
                    // degrees.
                    this.Gpgga.Latitude = double.Parse(S.Split(new char[] { ',' })[2].Substring(0, 2)) + (double.Parse(S.Split(new char[] { ',' })[2].Substring(2)) / 60.0);
                }
                // The hemisphere letter is stored as sent. No sign is applied to Latitude from it,
                // so a southern position is marked only by this string.
                this.Gpgga.Hemishere_lat = S.Split(new char[] { ',' })[3];
                if (S.Split(new char[] { ',' })[4] == "")
                {
                    this.Gpgga.Longitude = 0.0;
                }
                else
                {
                    // Longitude is "dddmm.mmmm", with three degree digits: "12030.5000" gives 120
                    // + 30.5/60 = 120.50833 degrees.
                    this.Gpgga.Longitude = double.Parse(S.Split(new char[] { ',' })[4].Substring(0, 3)) + (double.Parse(S.Split(new char[] { ',' })[4].Substring(3)) / 60.0);
                }
            }
            catch
            {
            }
            this.Gpgga.Hemishere_log = S.Split(new char[] { ',' })[5];
            // Field 6 is the fix quality digit. Any value other than 0, 1, 2 or 6, including an
            // empty field, falls to the default text.
            string str = S.Split(new char[] { ',' })[6];
            switch (str)
            {
                case "0":
                    this.Gpgga.GPSEstate = "未定位";
                    break;
                case "1":
                    this.Gpgga.GPSEstate = "非差分定位";
                    break;
                case "2":
                    this.Gpgga.GPSEstate = "差分定位";
                    break;
                case "6":
                    this.Gpgga.GPSEstate = "正在估算";
                    break;
                default:
                    this.Gpgga.GPSEstate = "无效信息";
                    break;
            }
            // Second guarded block: a bad number ends it there, and the remaining fields keep
            // their earlier values.
            try
            {
                if (S.Split(new char[] { ',' })[7] == "")
                {
                    this.Gpgga.CacuStatNum = 0;
                }
                else
                {
                    this.Gpgga.CacuStatNum = int.Parse(S.Split(new char[] { ',' })[7]);
                }
                if (S.Split(new char[] { ',' })[8] == "")
                {
                    this.Gpgga.HDOP = 0f;
                }
                else
                {
                    this.Gpgga.HDOP = float.Parse(S.Split(new char[] { ',' })[8]);
                }
                if (S.Split(new char[] { ',' })[9] == "")
                {
                    this.Gpgga.Height1 = 0.0;
                }
                else
                {
                    this.Gpgga.Height1 = double.Parse(S.Split(new char[] { ',' })[9]);
                }
                // Field 10 is skipped; Height2 comes from field 11.
                if (S.Split(new char[] { ',' })[11] == "")
                {
                    this.Gpgga.Height2 = 0.0;
                }
                else
                {
                    this.Gpgga.Height2 = double.Parse(S.Split(new char[] { ',' })[11]);
                }
                if (S.Split(new char[] { ',' })[13] == "")
                {
                    this.Gpgga.DifTime = 0.0;
                }
                else
                {
                    this.Gpgga.DifTime = double.Parse(S.Split(new char[] { ',' })[13]);
                }
                if (S.Split(new char[] { ',' })[14] == "")
                {
                    this.Gpgga.DifID = 0;
                }
                else
                {
                    // Field 14 is the last one and carries the "*hh" checksum, so only the text
                    // before '*' is parsed: "0000*47" gives 0.
                    this.Gpgga.DifID = int.Parse(S.Split(new char[] { ',' })[14].Split(new char[] { '*' })[0]);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Parses a GLL sentence into Gpgll and converts the position to radians. The time here is
        /// field 5, after the four position fields, while GGA and RMC carry it in field 1. Like
        /// GGA, the time block runs outside any try.
        /// </summary>
        private void GPGLLtransinfo(string S)
        {
            if (S.Split(new char[] { ',' })[5] == "")
            {
                this.Gpgll.UTCTime = "00:00:00";
            }
            else
            {
                this.Gpgll.UTCTime = S.Split(new char[] { ',' })[5].Substring(0, 2) + ":" + S.Split(new char[] { ',' })[5].Substring(2, 2) + ":" + S.Split(new char[] { ',' })[5].Substring(4, 2);
            }
            try
            {
                if (S.Split(new char[] { ',' })[1] == "")
                {
                    this.Gpgll.Latitude = 0.0;
                }
                else
                {
                    // Degrees and minutes to radians: "3015.1234" gives 30.25206 degrees, and
                    // multiplying by Pi/180 gives about 0.52800.
                    this.Gpgll.Latitude = ((double.Parse(S.Split(new char[] { ',' })[1].Substring(0, 2)) + (double.Parse(S.Split(new char[] { ',' })[1].Substring(2)) / 60.0)) * Pi) / 180.0;
                }
                this.Gpgll.Hemishere_lat = S.Split(new char[] { ',' })[2];
                if (S.Split(new char[] { ',' })[3] == "")
                {
                    this.Gpgll.Longitude = 0.0;
                }
                else
                {
                    this.Gpgll.Longitude = ((double.Parse(S.Split(new char[] { ',' })[3].Substring(0, 3)) + (double.Parse(S.Split(new char[] { ',' })[3].Substring(3)) / 60.0)) * Pi) / 180.0;
                }
            }
            catch
            {
            }
            // Fields 4, 6 and 7 are read outside the try, so a sentence that ends before field 7
            // throws out of Transinfo at the first missing index.
            this.Gpgll.Hemishere_log = S.Split(new char[] { ',' })[4];
            string str = S.Split(new char[] { ',' })[6];
            switch (str)
            {
                case "A":
                    this.Gpgll.Orienstat = "有效定位";
                    break;
                case "V":
                    this.Gpgll.Orienstat = "无效定位";
                    break;
                default:
                    this.Gpgll.Orienstat = "无信息";
                    break;
            }
            // The mode field is the last one before the checksum. Unlike the status switch, this
            // one has no default, so an unknown or empty mode keeps the previous ModelDrct.
            str = S.Split(new char[] { ',' })[7].Split(new char[] { '*' })[0];
            switch (str)
            {
                case "A":
                    this.Gpgll.ModelDrct = "自主定位";
                    break;
                case "D":
                    this.Gpgll.ModelDrct = "差分";
                    break;
                case "E":
                    this.Gpgll.ModelDrct = "估算";
                    break;
                case "N":
                    this.Gpgll.ModelDrct = "数据无效";
                    break;
            }
        }

        /// <summary>
        /// Parses a GSA sentence into Gpgsa: the mode, the fix type, the twelve satellite IDs of
        /// fields 3 to 14 and the three DOP values of fields 15 to 17. The whole body is in one
        /// try, so the first failing field ends parsing and the later values keep what the previous
        /// GSA set.
        /// </summary>
        private void GPGSAtransinfo(string S)
        {
            try
            {
                // A new array is made on each call, so a caller that still holds the previous
                // Gpgsa.PRNCode array keeps the old IDs.
                this.Gpgsa.PRNCode = new int[12];
                for (int i = 0; i < 12; i++)
                {
                    this.Gpgsa.PRNCode[i] = 0;
                }
                string str = S.Split(new char[] { ',' })[1];
                // Neither this switch nor the next has a default, so an unknown mode or fix type
                // leaves the earlier text in place.
                switch (str)
                {
                    case "A":
                        this.Gpgsa.Model = "自动";
                        break;
                    case "M":
                        this.Gpgsa.Model = "手动";
                        break;
                }
                str = S.Split(new char[] { ',' })[2];
                switch (str)
                {
                    case "1":
                        this.Gpgsa.Postype = "没有定位";
                        break;
                    case "2":
                        this.Gpgsa.Postype = "2D定位";
                        break;
                    case "3":
                        this.Gpgsa.Postype = "3D定位";
                        break;
                }
                // More than twelve fields is taken to mean the ID block is present, and field i
                // goes to slot i - 3. For "$GPGSA,A,3,04,05,,09,12,,,24,,,,,2.5,1.3,2.1*39" the
                // slots become 4, 5, 0, 9, 12, 0, 0, 24 and then four zeros.
                if (S.Split(new char[] { ',' }).Length > 12)
                {
                    for (int i = 3; i < 15; i++)
                    {
                        if (S.Split(new char[] { ',' })[i] == "")
                        {
                            this.Gpgsa.PRNCode[i - 3] = 0;
                        }
                        else
                        {
                            this.Gpgsa.PRNCode[i - 3] = int.Parse(S.Split(new char[] { ',' })[i]);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < 12; i++)
                    {
                        this.Gpgsa.PRNCode[i] = 0;
                    }
                }
                // The DOP fields are read after either branch. In the example above, PDOP is 2.5
                // and HDOP is 1.3. A sentence too short to have field 15 throws here, and the
                // catch leaves all three DOP values unchanged.
                if (S.Split(new char[] { ',' })[15] == "")
                {
                    this.Gpgsa.PDOP = 0f;
                }
                else
                {
                    this.Gpgsa.PDOP = float.Parse(S.Split(new char[] { ',' })[15]);
                }
                if (S.Split(new char[] { ',' })[16] == "")
                {
                    this.Gpgsa.HDOP = 0f;
                }
                else
                {
                    this.Gpgsa.HDOP = float.Parse(S.Split(new char[] { ',' })[16]);
                }
                if (S.Split(new char[] { ',' })[17] == "")
                {
                    this.Gpgsa.VDOP = 0f;
                }
                else
                {
                    // VDOP is the last field and carries the checksum: "2.1*39" gives 2.1.
                    this.Gpgsa.VDOP = float.Parse(S.Split(new char[] { ',' })[17].Split(new char[] { '*' })[0]);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each GSV sentence carries up to four satellites. They are written to m_Satinfo at the
        /// slots of the sentence's number, so twelve satellites fill the array over three sentences.
        /// </summary>
        private void GPGSVtransinfo(string S)
        {
            try
            {
                // The index wraps before writing, so the four writes below stay within the 12 slots.
                if (this.i >= 12)
                {
                    this.i = 0;
                }
                // Satellites this sentence does not carry are left at 0.
                this.Gpgsv = new GPGSV();
                // Fields 1 to 3 are the total number of GSV sentences, this sentence's number, and
                // the satellites in view. The sentence's number places its entries.
                if (S.Split(new char[] { ',' })[1] == "")
                {
                    this.Gpgsv.SenNum = 0;
                }
                else
                {
                    this.Gpgsv.SenNum = int.Parse(S.Split(new char[] { ',' })[1]);
                }
                if (S.Split(new char[] { ',' })[2] == "")
                {
                    this.Gpgsv.LocalSVNum = 0;
                }
                else
                {
                    this.Gpgsv.LocalSVNum = int.Parse(S.Split(new char[] { ',' })[2]);
                    // Sentence numbers 1, 2 and 3 give start slots 0, 4 and 8. A fourth sentence
                    // gives (4 - 1) * 4 % 12 = 0 and writes over the first four slots. When field
                    // 2 is empty, i keeps the value the previous call left, wrapped above to 0 if
                    // it had reached 12.
                    this.i = (this.Gpgsv.LocalSVNum - 1) * 4 % 12;
                    // The first sentence of a cycle clears the satellites of the previous cycle.
                    if (this.Gpgsv.LocalSVNum == 1)
                        Array.Clear(this.m_Satinfo, 0, this.m_Satinfo.Length);
                }
                if (S.Split(new char[] { ',' })[3] == "")
                {
                    this.Gpgsv.TotalSVNum = 0;
                }
                else
                {
                    this.Gpgsv.TotalSVNum = int.Parse(S.Split(new char[] { ',' })[3]);
                }
                // Each satellite takes four fields (PRN, elevation, azimuth, SNR) starting at
                // field 4, so satellite n starts at field 4n. Any satellite's SNR may be the last
                // field of the sentence, which is why each SNR is cut at '*'.
                if (S.Split(new char[] { ',' })[4] == "")
                {
                    this.Gpgsv.PRNCode1 = 0;
                }
                else
                {
                    this.Gpgsv.PRNCode1 = int.Parse(S.Split(new char[] { ',' })[4]);
                }
                if (S.Split(new char[] { ',' })[5] == "")
                {
                    this.Gpgsv.Elevation1 = 0;
                }
                else
                {
                    this.Gpgsv.Elevation1 = int.Parse(S.Split(new char[] { ',' })[5]);
                }
                if (S.Split(new char[] { ',' })[6] == "")
                {
                    this.Gpgsv.Azimuth1 = 0;
                }
                else
                {
                    this.Gpgsv.Azimuth1 = int.Parse(S.Split(new char[] { ',' })[6]);
                }
                if (S.Split(new char[] { ',' })[7] == "")
                {
                    this.Gpgsv.SNR1 = 0;
                }
                else
                {
                    this.Gpgsv.SNR1 = int.Parse(S.Split(new char[] { ',' })[7].Split(new char[] { '*' })[0]);
                }
                // If the sentence has fewer than four satellites, the missing index throws and is
                // caught. The unparsed satellites stay at 0, and those values are still copied
                // into m_Satinfo below.
                if (S.Split(new char[] { ',' })[8] == "")
                {
                    this.Gpgsv.PRNCode2 = 0;
                }
                else
                {
                    this.Gpgsv.PRNCode2 = int.Parse(S.Split(new char[] { ',' })[8]);
                }
                if (S.Split(new char[] { ',' })[9] == "")
                {
                    this.Gpgsv.Elevation2 = 0;
                }
                else
                {
                    this.Gpgsv.Elevation2 = int.Parse(S.Split(new char[] { ',' })[9]);
                }
                if (S.Split(new char[] { ',' })[10] == "")
                {
                    this.Gpgsv.Azimuth2 = 0;
                }
                else
                {
                    this.Gpgsv.Azimuth2 = int.Parse(S.Split(new char[] { ',' })[10]);
                }
                if (S.Split(new char[] { ',' })[11] == "")
                {
                    this.Gpgsv.SNR2 = 0;
                }
                else
                {
                    this.Gpgsv.SNR2 = int.Parse(S.Split(new char[] { ',' })[11].Split(new char[] { '*' })[0]);
                }
                if (S.Split(new char[] { ',' })[12] == "")
                {
                    this.Gpgsv.PRNCode3 = 0;
                }
                else
                {
                    this.Gpgsv.PRNCode3 = int.Parse(S.Split(new char[] { ',' })[12]);
                }
                if (S.Split(new char[] { ',' })[13] == "")
                {
                    this.Gpgsv.Elevation3 = 0;
                }
                else
                {
                    this.Gpgsv.Elevation3 = int.Parse(S.Split(new char[] { ',' })[13]);
                }
                if (S.Split(new char[] { ',' })[14] == "")
                {
                    this.Gpgsv.Azimuth3 = 0;
                }
                else
                {
                    this.Gpgsv.Azimuth3 = int.Parse(S.Split(new char[] { ',' })[14]);
                }
                if (S.Split(new char[] { ',' })[15] == "")
                {
                    this.Gpgsv.SNR3 = 0;
                }
                else
                {
                    this.Gpgsv.SNR3 = int.Parse(S.Split(new char[] { ',' })[15].Split(new char[] { '*' })[0]);
                }
                // 0x10 to 0x13 are fields 16 to 19, the fourth satellite's group.
                if (S.Split(new char[] { ',' })[0x10] == "")
                {
                    this.Gpgsv.PRNCode4 = 0;
                }
                else
                {
                    this.Gpgsv.PRNCode4 = int.Parse(S.Split(new char[] { ',' })[0x10]);
                }
                if (S.Split(new char[] { ',' })[0x11] == "")
                {
                    this.Gpgsv.Elevation4 = 0;
                }
                else
                {
                    this.Gpgsv.Elevation4 = int.Parse(S.Split(new char[] { ',' })[0x11]);
                }
                if (S.Split(new char[] { ',' })[0x12] == "")
                {
                    this.Gpgsv.Azimuth4 = 0;
                }
                else
                {
                    this.Gpgsv.Azimuth4 = int.Parse(S.Split(new char[] { ',' })[0x12]);
                }
                if (S.Split(new char[] { ',' })[0x13].Split(new char[] { '*' })[0] == "")
                {
                    this.Gpgsv.SNR4 = 0;
                }
                else
                {
                    this.Gpgsv.SNR4 = int.Parse(S.Split(new char[] { ',' })[0x13].Split(new char[] { '*' })[0]);
                }
            }
            catch
            {
            }
            // m_Satinfo holds structs, so each assignment changes the array element itself, not a
            // copy. For sentence 2 of three, slots 4 to 7 are written, and i ends at 8.
            this.m_Satinfo[this.i].Azimuth = this.Gpgsv.Azimuth1;
            this.m_Satinfo[this.i].Elevation = this.Gpgsv.Elevation1;
            this.m_Satinfo[this.i].PRNCode = this.Gpgsv.PRNCode1;
            this.m_Satinfo[this.i].SNR = this.Gpgsv.SNR1;
            this.i++;
            this.m_Satinfo[this.i].Azimuth = this.Gpgsv.Azimuth2;
            this.m_Satinfo[this.i].Elevation = this.Gpgsv.Elevation2;
            this.m_Satinfo[this.i].PRNCode = this.Gpgsv.PRNCode2;
            this.m_Satinfo[this.i].SNR = this.Gpgsv.SNR2;
            this.i++;
            this.m_Satinfo[this.i].Azimuth = this.Gpgsv.Azimuth3;
            this.m_Satinfo[this.i].Elevation = this.Gpgsv.Elevation3;
            this.m_Satinfo[this.i].PRNCode = this.Gpgsv.PRNCode3;
            this.m_Satinfo[this.i].SNR = this.Gpgsv.SNR3;
            this.i++;
            this.m_Satinfo[this.i].Azimuth = this.Gpgsv.Azimuth4;
            this.m_Satinfo[this.i].Elevation = this.Gpgsv.Elevation4;
            this.m_Satinfo[this.i].PRNCode = this.Gpgsv.PRNCode4;
            this.m_Satinfo[this.i].SNR = this.Gpgsv.SNR4;
            // i ends at 4, 8 or 12 here. A value of 12 is wrapped to 0 at the start of the next
            // call.
            this.i++;
        }

        /// <summary>
        /// Parses an RMC sentence into Gprmc: time, status, position in radians, speed, course,
        /// date, magnetic variation and mode. The time, status, variation direction and mode are
        /// outside the try, so only the fields from 3 to 10 are guarded.
        /// </summary>
        private void GPRMCtransinfo(string S)
        {
            if (S.Split(new char[] { ',' })[1] == "")
            {
                this.Gprmc.UTCTime = "00:00:00";
            }
            else
            {
                this.Gprmc.UTCTime = S.Split(new char[] { ',' })[1].Substring(0, 2) + ":" + S.Split(new char[] { ',' })[1].Substring(2, 2) + ":" + S.Split(new char[] { ',' })[1].Substring(4, 2);
            }
            // Field 2 is the status letter. Anything other than A or V, including an empty field,
            // gives the default text.
            string str = S.Split(new char[] { ',' })[2];
            switch (str)
            {
                case "A":
                    this.Gprmc.Orienstat = "有效定位";
                    break;
                case "V":
                    this.Gprmc.Orienstat = "无效定位";
                    break;
                default:
                    this.Gprmc.Orienstat = "无信息";
                    break;
            }
            try
            {
                if (S.Split(new char[] { ',' })[3] == "")
                {
                    this.Gprmc.Latitude = 0.0;
                }
                else
                {
                    // The literal equals Math.PI as a double, so this gives the same radians as
                    // the Pi conversion in GPGLLtransinfo.
                    this.Gprmc.Latitude = ((double.Parse(S.Split(new char[] { ',' })[3].Substring(0, 2)) + (double.Parse(S.Split(new char[] { ',' })[3].Substring(2)) / 60.0)) * 3.1415926535897931) / 180.0;
                }
                this.Gprmc.Hemishere_lat = S.Split(new char[] { ',' })[4];
                if (S.Split(new char[] { ',' })[5] == "")
                {
                    this.Gprmc.Longitude = 0.0;
                }
                else
                {
                    this.Gprmc.Longitude = ((double.Parse(S.Split(new char[] { ',' })[5].Substring(0, 3)) + (double.Parse(S.Split(new char[] { ',' })[5].Substring(3)) / 60.0)) * 3.1415926535897931) / 180.0;
                }
                this.Gprmc.Hemishere_log = S.Split(new char[] { ',' })[6];
                if (S.Split(new char[] { ',' })[7] == "")
                {
                    this.Gprmc.Vel = 0f;
                }
                else
                {
                    // Speed (field 7) and course (field 8) are stored as sent, with no unit
                    // conversion.
                    this.Gprmc.Vel = float.Parse(S.Split(new char[] { ',' })[7]);
                }
                if (S.Split(new char[] { ',' })[8] == "")
                {
                    this.Gprmc.Course = 0f;
                }
                else
                {
                    this.Gprmc.Course = float.Parse(S.Split(new char[] { ',' })[8]);
                }
                if (S.Split(new char[] { ',' })[9] == "")
                {
                    this.Gprmc.UTCTime2 = "";
                }
                else
                {
                    // Field 9 is the date as ddmmyy, reordered to yymmdd with no separators:
                    // "230394" becomes "940323". PGRMF reorders its date the same way but adds
                    // colons.
                    this.Gprmc.UTCTime2 = S.Split(new char[] { ',' })[9].Substring(4, 2) + S.Split(new char[] { ',' })[9].Substring(2, 2) + S.Split(new char[] { ',' })[9].Substring(0, 2);
                }
                if (S.Split(new char[] { ',' })[10] == "")
                {
                    this.Gprmc.MagAngle = 0f;
                }
                else
                {
                    this.Gprmc.MagAngle = float.Parse(S.Split(new char[] { ',' })[10]);
                }
            }
            catch
            {
            }
            // The variation direction and mode are read outside the try. Receivers before NMEA 2.3
            // send no mode field: the checksum then follows field 11 and the mode has no
            // information.
            this.Gprmc.MagAngleDirect = S.Split(new char[] { ',' })[11].Split(new char[] { '*' })[0];
            // The length check keeps index 12 from throwing on the shorter form. A present mode
            // such as "A*hh" is cut at '*' to "A" before matching.
            str = S.Split(new char[] { ',' }).Length > 12 ? S.Split(new char[] { ',' })[12].Split(new char[] { '*' })[0] : "";
            switch (str)
            {
                case "A":
                    this.Gprmc.ModelDrct = "自主定位";
                    break;
                case "D":
                    this.Gprmc.ModelDrct = "差分";
                    break;
                case "E":
                    this.Gprmc.ModelDrct = "估算";
                    break;
                case "N":
                    this.Gprmc.ModelDrct = "数据无效";
                    break;
                default:
                    this.Gprmc.ModelDrct = "无信息";
                    break;
            }
        }

        /// <summary>
        /// Parses a VTG sentence into Gpvtg. Only fields 1, 3, 5 and 7 are read as numbers; the
        /// unit letters in between are skipped. Vectorbyte comes from field 5 and Vector from field
        /// 7.
        /// </summary>
        private void GPVTGtransinfo(string S)
        {
            try
            {
                if (S.Split(new char[] { ',' })[1] == "")
                {
                    this.Gpvtg.TrueNCours = 0f;
                }
                else
                {
                    this.Gpvtg.TrueNCours = float.Parse(S.Split(new char[] { ',' })[1]);
                }
                if (S.Split(new char[] { ',' })[3] == "")
                {
                    this.Gpvtg.MagNCourse = 0f;
                }
                else
                {
                    this.Gpvtg.MagNCourse = float.Parse(S.Split(new char[] { ',' })[3]);
                }
                if (S.Split(new char[] { ',' })[5] == "")
                {
                    this.Gpvtg.Vectorbyte = 0f;
                }
                else
                {
                    this.Gpvtg.Vectorbyte = float.Parse(S.Split(new char[] { ',' })[5]);
                }
                if (S.Split(new char[] { ',' })[7] == "")
                {
                    this.Gpvtg.Vector = 0f;
                }
                else
                {
                    this.Gpvtg.Vector = float.Parse(S.Split(new char[] { ',' })[7]);
                }
            }
            catch
            {
            }
            // The mode comes from field 9 and is read outside the try, so a sentence without a
            // field 9 throws out of Transinfo. An unknown mode keeps the previous Modelgd.
            string str = S.Split(new char[] { ',' })[9].Split(new char[] { '*' })[0];
            switch (str)
            {
                case "A":
                    this.Gpvtg.Modelgd = "自主定位";
                    break;
                case "D":
                    this.Gpvtg.Modelgd = "差分";
                    break;
                case "E":
                    this.Gpvtg.Modelgd = "估算";
                    break;
                case "N":
                    this.Gpvtg.Modelgd = "数据无效";
                    break;
            }
        }

        /// <summary>
        /// Parses a PGRMB sentence into Pgrmb with no try at all, so a missing field or a bad
        /// number throws out of Transinfo and leaves every later field unchanged. Fields 1 to 5 are
        /// numbers, field 6 is a status digit, field 7 a source letter and field 8 a mode letter
        /// followed by the checksum.
        /// </summary>
        private void PGRMBtransinfo(string S)
        {
            if (S.Split(new char[] { ',' })[1] == "")
            {
                this.Pgrmb.BCF = 0.0;
            }
            else
            {
                this.Pgrmb.BCF = double.Parse(S.Split(new char[] { ',' })[1]);
            }
            if (S.Split(new char[] { ',' })[2] == "")
            {
                this.Pgrmb.BCBIT = 0;
            }
            else
            {
                this.Pgrmb.BCBIT = int.Parse(S.Split(new char[] { ',' })[2]);
            }
            if (S.Split(new char[] { ',' })[3] == "")
            {
                this.Pgrmb.SNR = 0;
            }
            else
            {
                this.Pgrmb.SNR = int.Parse(S.Split(new char[] { ',' })[3]);
            }
            if (S.Split(new char[] { ',' })[4] == "")
            {
                this.Pgrmb.Qua = 0;
            }
            else
            {
                this.Pgrmb.Qua = int.Parse(S.Split(new char[] { ',' })[4]);
            }
            if (S.Split(new char[] { ',' })[5] == "")
            {
                this.Pgrmb.Distance = 0f;
            }
            else
            {
                this.Pgrmb.Distance = float.Parse(S.Split(new char[] { ',' })[5]);
            }
            // Status digits 0 to 4 are mapped to text; any other value keeps the previous
            // Comstate.
            string str = S.Split(new char[] { ',' })[6];
            switch (str)
            {
                case "0":
                    this.Pgrmb.Comstate = "检查接线";
                    break;
                case "1":
                    this.Pgrmb.Comstate = "无信号";
                    break;
                case "2":
                    this.Pgrmb.Comstate = "正在调谐";
                    break;
                case "3":
                    this.Pgrmb.Comstate = "正在接收";
                    break;
                case "4":
                    this.Pgrmb.Comstate = "正在扫描";
                    break;
            }
            // Field 7 goes through three separate tests. A letter other than R, W or N keeps the
            // previous DF.
            if (S.Split(new char[] { ',' })[7] == "R")
            {
                this.Pgrmb.DF = "RTCM";
            }
            if (S.Split(new char[] { ',' })[7] == "W")
            {
                this.Pgrmb.DF = "WAAS";
            }
            if (S.Split(new char[] { ',' })[7] == "N")
            {
                this.Pgrmb.DF = "非差分定位";
            }
            // Field 8 is the last one and carries the checksum, so it is cut at '*' before
            // matching. An unknown letter keeps the previous DS.
            str = S.Split(new char[] { ',' })[8].Split(new char[] { '*' })[0];
            switch (str)
            {
                case "A":
                    this.Pgrmb.DS = "自动";
                    break;
                case "W":
                    this.Pgrmb.DS = "仅为WAAS";
                    break;
                case "R":
                    this.Pgrmb.DS = "仅为RTCM";
                    break;
                case "N":
                    this.Pgrmb.DS = "不接受差分信号";
                    break;
            }
        }

        /// <summary>
        /// Parses PGRME into Pgrme. The values are fields 1, 3 and 5; fields 2 and 4 between them
        /// are not read. A failure ends the try, and the remaining values keep their previous
        /// contents.
        /// </summary>
        private void PGRMEtransinfo(string S)
        {
            try
            {
                if (S.Split(new char[] { ',' })[1] == "")
                {
                    this.Pgrme.HPE = 0f;
                }
                else
                {
                    this.Pgrme.HPE = float.Parse(S.Split(new char[] { ',' })[1]);
                }
                if (S.Split(new char[] { ',' })[3] == "")
                {
                    this.Pgrme.VPE = 0f;
                }
                else
                {
                    this.Pgrme.VPE = float.Parse(S.Split(new char[] { ',' })[3]);
                }
                if (S.Split(new char[] { ',' })[5] == "")
                {
                    this.Pgrme.EPE = 0f;
                }
                else
                {
                    this.Pgrme.EPE = float.Parse(S.Split(new char[] { ',' })[5]);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Parses PGRMF into Pgrmf in three parts. Fields 1 to 8 are in the first try, fields 9 to
        /// 11 have no guard, and fields 12 to 15 are in the second try. A failure in the first
        /// block does not stop the second.
        /// </summary>
        private void PGRMFtransinfo(string S)
        {
            try
            {
                if (S.Split(new char[] { ',' })[1] == "")
                {
                    this.Pgrmf.WeekNum = 0;
                }
                else
                {
                    this.Pgrmf.WeekNum = int.Parse(S.Split(new char[] { ',' })[1]);
                }
                if (S.Split(new char[] { ',' })[2] == "")
                {
                    this.Pgrmf.SecondNum = 0L;
                }
                else
                {
                    this.Pgrmf.SecondNum = long.Parse(S.Split(new char[] { ',' })[2]);
                }
                if (S.Split(new char[] { ',' })[3] == "")
                {
                    this.Pgrmf.Date = "";
                }
                else
                {
                    // Field 3 is ddmmyy and becomes "yy:mm:dd": "230394" gives "94:03:23".
                    this.Pgrmf.Date = S.Split(new char[] { ',' })[3].Substring(4, 2) + ":" + S.Split(new char[] { ',' })[3].Substring(2, 2) + ":" + S.Split(new char[] { ',' })[3].Substring(0, 2);
                }
                if (S.Split(new char[] { ',' })[4] == "")
                {
                    this.Pgrmf.Time = "";
                }
                else
                {
                    // Field 4 is hhmmss: "123519" gives "12:35:19".
                    this.Pgrmf.Time = S.Split(new char[] { ',' })[4].Substring(0, 2) + ":" + S.Split(new char[] { ',' })[4].Substring(2, 2) + ":" + S.Split(new char[] { ',' })[4].Substring(4, 2);
                }
                if (S.Split(new char[] { ',' })[5] == "")
                {
                    this.Pgrmf.JumpSecond = 0;
                }
                else
                {
                    this.Pgrmf.JumpSecond = int.Parse(S.Split(new char[] { ',' })[5]);
                }
                if (S.Split(new char[] { ',' })[6] == "")
                {
                    this.Pgrmf.Latitude = 0.0;
                }
                else
                {
                    // The position is converted to radians as in GPRMCtransinfo. Fields 7 and 9
                    // keep the hemisphere letters as sent.
                    this.Pgrmf.Latitude = ((double.Parse(S.Split(new char[] { ',' })[6].Substring(0, 2)) + (double.Parse(S.Split(new char[] { ',' })[6].Substring(2)) / 60.0)) * 3.1415926535897931) / 180.0;
                }
                this.Pgrmf.Hemishere_lat = S.Split(new char[] { ',' })[7];
                if (S.Split(new char[] { ',' })[8] == "")
                {
                    this.Pgrmf.Longitude = 0.0;
                }
                else
                {
                    this.Pgrmf.Longitude = ((double.Parse(S.Split(new char[] { ',' })[8].Substring(0, 3)) + (double.Parse(S.Split(new char[] { ',' })[8].Substring(3)) / 60.0)) * 3.1415926535897931) / 180.0;
                }
            }
            catch
            {
            }
            // Fields 9 to 11 are outside both try blocks, so a sentence that ends before field 11
            // throws out of Transinfo and the second block never runs.
            this.Pgrmf.Hemishere_log = S.Split(new char[] { ',' })[9];
            string str = S.Split(new char[] { ',' })[10];
            // Neither this switch nor the next has a default, so unknown letters keep the earlier
            // Model and Postype.
            switch (str)
            {
                case "A":
                    this.Pgrmf.Model = "自动";
                    break;
                case "M":
                    this.Pgrmf.Model = "手动";
                    break;
            }
            str = S.Split(new char[] { ',' })[11];
            switch (str)
            {
                case "1":
                    this.Pgrmf.Postype = "没有定位";
                    break;
                case "2":
                    this.Pgrmf.Postype = "2D定位";
                    break;
                case "3":
                    this.Pgrmf.Postype = "3D定位";
                    break;
            }
            try
            {
                if (S.Split(new char[] { ',' })[12] == "")
                {
                    this.Pgrmf.Vecotr = 0f;
                }
                else
                {
                    this.Pgrmf.Vecotr = float.Parse(S.Split(new char[] { ',' })[12]);
                }
                if (S.Split(new char[] { ',' })[13] == "")
                {
                    this.Pgrmf.Course = 0f;
                }
                else
                {
                    this.Pgrmf.Course = float.Parse(S.Split(new char[] { ',' })[13]);
                }
                if (S.Split(new char[] { ',' })[14] == "")
                {
                    this.Pgrmf.PDOP = 0;
                }
                else
                {
                    // PDOP and TDOP are parsed as int, so a value with a decimal point throws; the
                    // catch then leaves TDOP unchanged. TDOP is the last field and is cut at '*'
                    // first.
                    this.Pgrmf.PDOP = int.Parse(S.Split(new char[] { ',' })[14]);
                }
                if (S.Split(new char[] { ',' })[15].Split(new char[] { '*' })[0] == "")
                {
                    this.Pgrmf.TDOP = 0;
                }
                else
                {
                    this.Pgrmf.TDOP = int.Parse(S.Split(new char[] { ',' })[15].Split(new char[] { '*' })[0]);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores field 1, up to the checksum, as Coordination. With no try, a sentence that has no
        /// field 1 throws out of Transinfo.
        /// </summary>
        private void PGRMMtransinfo(string S)
        {
            this.Pgrmm.Coordination = S.Split(new char[] { ',' })[1].Split(new char[] { '*' })[0];
        }

        /// <summary>
        /// Parses PGRMT into Pgrmt. Field 1 is stored as sent. Fields 2 to 7 and field 9 are single
        /// letters mapped to display text, and every switch lacks a default, so an unknown letter
        /// keeps the earlier text. Only the temperature parse is guarded, so a missing field throws
        /// out of Transinfo.
        /// </summary>
        private void PGRMTtransinfo(string S)
        {
            this.Pgrmt.Version = S.Split(new char[] { ',' })[1];
            string str = S.Split(new char[] { ',' })[2];
            switch (str)
            {
                case "P":
                    this.Pgrmt.ROMCheck = "通过";
                    break;
                case "F":
                    this.Pgrmt.ROMCheck = "失败";
                    break;
            }
            str = S.Split(new char[] { ',' })[3];
            switch (str)
            {
                case "P":
                    this.Pgrmt.Fault = " 通过";
                    break;
                case "F":
                    this.Pgrmt.Fault = "失败";
                    break;
            }
            str = S.Split(new char[] { ',' })[4];
            switch (str)
            {
                case "R":
                    this.Pgrmt.Datainfo = "保持";
                    break;
                case "L":
                    this.Pgrmt.Datainfo = "丢失";
                    break;
            }
            str = S.Split(new char[] { ',' })[5];
            switch (str)
            {
                case "R":
                    this.Pgrmt.Clockinfo = "保持";
                    break;
                case "L":
                    this.Pgrmt.Clockinfo = "丢失";
                    break;
            }
            str = S.Split(new char[] { ',' })[6];
            switch (str)
            {
                case "P":
                    this.Pgrmt.Excur = "通过";
                    break;
                case "F":
                    this.Pgrmt.Excur = "检测到过度漂移";
                    break;
            }
            // Field 7 has two outcomes: C gives one text, and every other value, including an
            // empty field, gives the other.
            if (S.Split(new char[] { ',' })[7] == "C")
            {
                this.Pgrmt.Collection = "正在采集";
            }
            else
            {
                this.Pgrmt.Collection = "没有采集";
            }
            if (S.Split(new char[] { ',' })[8] == "")
            {
                this.Pgrmt.Temper = 0f;
            }
            else
            {
                // A bad temperature is caught here and leaves Temper unchanged, so field 9 below
                // is still read.
                try
                {
                    this.Pgrmt.Temper = float.Parse(S.Split(new char[] { ',' })[8]);
                }
                catch
                {
                }
            }
            // Field 9 is the last one and carries the checksum, so it is cut at '*' before
            // matching.
            str = S.Split(new char[] { ',' })[9].Split(new char[] { '*' })[0];
            switch (str)
            {
                case "R":
                    this.Pgrmt.Collocatedata = "保持";
                    break;
                case "L":
                    this.Pgrmt.Collocatedata = "丢失";
                    break;
            }
        }

        /// <summary>
        /// Parses PGRMV into Pgrmv from fields 1 to 3; field 3 is the last one and is cut at '*'. A
        /// failure ends the try, and the remaining values keep their previous contents.
        /// </summary>
        private void PGRMVransinfo(string S)
        {
            try
            {
                if (S.Split(new char[] { ',' })[1] == "")
                {
                    this.Pgrmv.EV = 0f;
                }
                else
                {
                    this.Pgrmv.EV = float.Parse(S.Split(new char[] { ',' })[1]);
                }
                if (S.Split(new char[] { ',' })[2] == "")
                {
                    this.Pgrmv.NV = 0f;
                }
                else
                {
                    this.Pgrmv.NV = float.Parse(S.Split(new char[] { ',' })[2]);
                }
                if (S.Split(new char[] { ',' })[3].Split(new char[] { '*' })[0] == "")
                {
                    this.Pgrmv.UV = 0f;
                }
                else
                {
                    this.Pgrmv.UV = float.Parse(S.Split(new char[] { ',' })[3].Split(new char[] { '*' })[0]);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Requires Set first. SpActive becomes true only if Open returns without throwing.
        /// </summary>
        public void Open()
        {
            this.m_Sp.Open();
            this.SpActive = true;
        }

        /// <summary>
        /// Blocks until the port's NewLine arrives, which is "\n" unless changed, and returns the
        /// text before it. With "\r\n" line ends, the returned line still ends in "\r". In a
        /// sentence that has a checksum, that character falls after the '*' where the parsers cut
        /// the last field.
        /// </summary>
        public string Readline()
        {
            return this.m_Sp.ReadLine();
        }

        /// <summary>
        /// Com is the port name and PT the baud rate; the other port settings keep the SerialPort
        /// defaults. Calling Set again replaces m_Sp without closing the port it held.
        /// </summary>
        public void Set(string Com, int PT)
        {
            this.m_Sp = new System.IO.Ports.SerialPort(Com, PT);
        }

        /// <summary>
        /// Entry point for one complete sentence, such as a line from Readline. Some parsers raise
        /// exceptions for short or malformed sentences outside their try blocks; the finally
        /// restores the caller's culture before such an exception leaves.
        /// </summary>
        public void Transinfo(string S)
        {
            // Numbers in a sentence always use '.', whatever the machine's culture.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            try
            {
                this.TransinfoByKey(S);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        private void TransinfoByKey(string S)
        {
            // Characters 1 to 5 follow the leading '$': "$GPGGA,..." gives "GPGGA". A line shorter
            // than six characters throws here. A key not listed below, such as another talker
            // prefix, updates nothing.
            string key = S.Substring(1, 5);
            switch (key)
            {
                case "GPGGA":
                    this.GPGGAtransinfo(S);
                    break;
                case "GPGSA":
                    this.GPGSAtransinfo(S);
                    break;
                case "GPGSV":
                    this.GPGSVtransinfo(S);
                    break;
                case "GPRMC":
                    this.GPRMCtransinfo(S);
                    break;
                case "GPVTG":
                    this.GPVTGtransinfo(S);
                    break;
                case "GPGLL":
                    this.GPGLLtransinfo(S);
                    break;
                case "PGRME":
                    this.PGRMEtransinfo(S);
                    break;
                case "PGRMF":
                    this.PGRMFtransinfo(S);
                    break;
                case "PGRMM":
                    this.PGRMMtransinfo(S);
                    break;
                case "PGRMT":
                    this.PGRMTtransinfo(S);
                    break;
                case "PGRMV":
                    this.PGRMVransinfo(S);
                    break;
                case "PGRMB":
                    this.PGRMBtransinfo(S);
                    break;
            }
        }

        /// <summary>
        /// Filled by GPGGAtransinfo. UTCTime is "hh:mm:ss", Latitude and Longitude are unsigned
        /// decimal degrees, the hemisphere letters are kept as sent, and numeric fields are 0 when
        /// their field was empty.
        /// </summary>
        public struct GPGGA
        {
            public string UTCTime;
            public double Latitude;
            public string Hemishere_lat;
            public double Longitude;
            public string Hemishere_log;
            public string GPSEstate;
            public int CacuStatNum;
            public float HDOP;
            public double Height1;
            public double Height2;
            public double DifTime;
            public int DifID;
        }

        /// <summary>
        /// Filled by GPGLLtransinfo. Latitude and Longitude here are unsigned radians, and UTCTime
        /// is "hh:mm:ss".
        /// </summary>
        public struct GPGLL
        {
            public double Latitude;
            public string Hemishere_lat;
            public double Longitude;
            public string Hemishere_log;
            public string UTCTime;
            public string Orienstat;
            public string ModelDrct;
        }

        /// <summary>
        /// Filled by GPGSAtransinfo. PRNCode is null until the first GSA sentence and holds twelve
        /// entries from then on, 0 where a slot was empty.
        /// </summary>
        public struct GPGSA
        {
            public string Model;
            public string Postype;
            public int[] PRNCode;
            public float PDOP;
            public float HDOP;
            public float VDOP;
        }

        /// <summary>
        /// Holds only the latest GSV sentence. GPGSVtransinfo replaces it on each call and copies
        /// its four satellites into m_Satinfo.
        /// </summary>
        public struct GPGSV
        {
            public int SenNum;
            public int LocalSVNum;
            public int TotalSVNum;
            public int PRNCode1;
            public int Elevation1;
            public int Azimuth1;
            public int SNR1;
            public int PRNCode2;
            public int Elevation2;
            public int Azimuth2;
            public int SNR2;
            public int PRNCode3;
            public int Elevation3;
            public int Azimuth3;
            public int SNR3;
            public int PRNCode4;
            public int Elevation4;
            public int Azimuth4;
            public int SNR4;
        }

        /// <summary>
        /// Filled by GPRMCtransinfo. Latitude and Longitude are in radians, and UTCTime2 holds the
        /// date as yymmdd text with no separators.
        /// </summary>
        public struct GPRMC
        {
            public string UTCTime;
            public string Orienstat;
            public double Latitude;
            public string Hemishere_lat;
            public double Longitude;
            public string Hemishere_log;
            public float Vel;
            public float Course;
            public string UTCTime2;
            public float MagAngle;
            public string MagAngleDirect;
            public string ModelDrct;
        }

        /// <summary>
        /// Filled by GPVTGtransinfo. Each float is the number as sent, with no unit conversion.
        /// </summary>
        public struct GPVTG
        {
            public float TrueNCours;
            public float MagNCourse;
            public float Vectorbyte;
            public float Vector;
            public string Modelgd;
        }

        /// <summary>
        /// Filled by PGRMBtransinfo. The three string fields are the mapped display texts; each
        /// keeps its old value when an unknown letter or digit arrives.
        /// </summary>
        public struct PGRMB
        {
            public double BCF;
            public int BCBIT;
            public int SNR;
            public int Qua;
            public float Distance;
            public string Comstate;
            public string DF;
            public string DS;
        }

        public struct PGRME
        {
            public float HPE;
            public float VPE;
            public float EPE;
        }

        /// <summary>
        /// Filled by PGRMFtransinfo. Date is "yy:mm:dd", Time is "hh:mm:ss", the position is in
        /// radians, and PDOP and TDOP are whole numbers.
        /// </summary>
        public struct PGRMF
        {
            public int WeekNum;
            public long SecondNum;
            public string Date;
            public string Time;
            public int JumpSecond;
            public double Latitude;
            public string Hemishere_lat;
            public double Longitude;
            public string Hemishere_log;
            public string Model;
            public string Postype;
            public float Vecotr;
            public float Course;
            public int PDOP;
            public int TDOP;
        }

        public struct PGRMM
        {
            public string Coordination;
        }

        /// <summary>
        /// Filled by PGRMTtransinfo. Temper is the only numeric field; Version holds the text as
        /// sent and the others hold mapped display strings.
        /// </summary>
        public struct PGRMT
        {
            public string Version;
            public string ROMCheck;
            public string Fault;
            public string Datainfo;
            public string Clockinfo;
            public string Excur;
            public string Collection;
            public float Temper;
            public string Collocatedata;
        }

        public struct PGRMV
        {
            public float EV;
            public float NV;
            public float UV;
        }

        /// <summary>
        /// One entry of m_Satinfo. A slot that was cleared or never filled has all four fields at
        /// 0.
        /// </summary>
        public struct SATINFO
        {
            public int PRNCode;
            public int Elevation;
            public int Azimuth;
            public int SNR;
        }
    }
}
