namespace com.nordelor.JALVOTIX_Tioman_Credential_Hasher
{
    using System;
    using System.Text;

    /// <summary>
    /// The Data data binding class.
    /// e.g. for configuring options, credentials, etc.
    /// </summary>
    public class Data
    {
        // properties

        public static Encoding textEncoding = Encoding.GetEncoding("utf-8");
        /// <summary>
        /// Each byte becomes exactly two uppercase hex digits, e.g. 10 gives "0A", so getHexString
        /// output always has an even length that setHexString reads back in pairs.
        /// </summary>
        public const string HEX_FORMAT = "{0:X2}"; // two-digit (pair)
        private byte[] data; // core value

        /// <summary>
        /// Max charact length member.
        /// </summary>
        private int maxBytes;

        /// <summary>
        /// Min charact length member.
        /// </summary>
        private int minBytes;

        /// <summary>
        /// Step through multiples member.
        /// </summary>
        private int stepBytes;

        // constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Data"/> class.
        /// </summary>
        public Data()
        {
            // Starts as an empty array rather than null so getHexString, getBase64String and
            // getBytes work on a new instance.
            this.data = new byte[0];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Data"/> class.
        /// </summary>
        /// <param name="text">the string.</param>
        public Data(string text)
        {
            // A null text leaves data unset (null), unlike the parameterless constructor.
            this.setText(text);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Data"/> class.
        /// </summary>
        /// <param name="bytes">the array of bytes.</param>
        public Data(byte[] bytes)
        {
            // Keeps the caller's array as given, so a null here makes getBytes throw on its length
            // check.
            this.data = bytes;
        }

        // public methods

        /// <summary>
        /// Set the data from a Base64 string.
        /// </summary>
        /// <param name="val">the string of Base64.</param>
        public void setBase64String(string val)
        {
            try
            {
                // Input that is not valid Base64 throws and is swallowed below, so the previous
                // data survives a bad value.
                this.data = Convert.FromBase64String(val);
            }
            catch
            {
                // do nothing, leave this.data as is
            }
        }

        /// <summary>
        /// Get the data as a Base64 string.
        /// </summary>
        /// <returns>
        /// the string of Base64. Blank if no data.
        /// </returns>
        public string getBase64String()
        {
            string retVal = string.Empty;

            try
            {
                retVal = Convert.ToBase64String(this.data);
            }
            catch
            {
                // do nothing, leave retVal as is (blank)
            }

            return retVal;
        }

        /// <summary>
        /// Set the data from a hex string.
        /// </summary>
        /// <param name="val">the string of hex digits. (digit chars, not binary values)</param>
        public void setHexString(string val)
        {
            try
            {
                // An odd trailing digit is dropped, e.g. "ABC" gives one byte 0xAB.
                int count = val.Length / 2;
                byte[] bytes = new byte[count];
                for (int i = 0; i < count; i++)
                {
                    // A non-hex pair throws here before data is assigned, so a partly bad string
                    // changes nothing.
                    bytes[i] = Convert.ToByte(val.Substring(i * 2, 2), 16);
                }

                this.data = bytes;
            }
            catch
            {
                // do nothing, leave this.data as is
            }
        }

        /// <summary>
        /// Get the data as a hex string.
        /// </summary>
        /// <returns>
        /// the string of hex digits. (digit chars, not binary values)
        /// </returns>
        public string getHexString()
        {
            string retVal = string.Empty;

            try
            {
                StringBuilder sb = new StringBuilder();
                // A null data throws here and the caller gets an empty string instead.
                foreach (byte b in this.data)
                {
                    sb.Append(string.Format(HEX_FORMAT, b)); // two-digit (pair)
                }

                retVal = sb.ToString();
            }
            catch
            {
                // do nothing, leave retVal as is (blank)
            }

            return retVal;
        }

        /// <summary>
        /// Set the data from a string.
        /// </summary>
        /// <param name="text">the string to set.</param>
        public void setText(string text)
        {
            if (null != text)
            {
                // UTF-8, so the byte count can exceed the character count, e.g. "é" is two bytes.
                this.data = textEncoding.GetBytes(text);
            }
        }

        /// <summary>
        /// Get the data as a string.
        /// </summary>
        /// <returns>
        /// the string of the data. Blank if no data.
        /// </returns>
        public string getText()
        {
            string retVal = string.Empty;

            if (null != this.data)
            {
                retVal = textEncoding.GetString(this.data);
            }

            return retVal;
        }

        // dependency-inject constraints, that otherwise would be in conflict with certain Xp paradigms

        /// <summary>
        /// Dependency-injects a maximum byte limit.
        /// e.g. for Ids. Do not load, auto-truncate.
        /// </summary>
        /// <param name="bytes">the maximum bytes allowed.</param>
        public void setMaxBytes(int bytes)
        {
            // Zero or negative leaves the length uncapped in getBytes.
            this.maxBytes = bytes;
        }

        /// <summary>
        /// Dependency-injects a minimum byte limit.
        /// e.g. for IVs. Auto-pad zeroes until the minimum.
        /// </summary>
        /// <param name="bytes">the minimum bytes allowed.</param>
        public void setMinBytes(int bytes)
        {
            // Zero or negative disables padding in getBytes.
            this.minBytes = bytes;
        }

        /// <summary>
        /// Dependency-injects a byte-length step.
        /// e.g. for Ids.
        /// </summary>
        /// <param name="bytes">the byte-length step-count.</param>
        public void setStepBytes(int bytes)
        {
            // Stored only; getBytes does not use it.
            this.stepBytes = bytes;
        }

        // then get the underlying data
        /// <summary>
        /// Get the constrained data.
        /// </summary>
        /// <returns>
        /// the data as byte-array.
        /// </returns>
        public byte[] getBytes()
        {
            // max bytes: if set, truncate to max
            if (this.maxBytes > 0 && this.data.Length > this.maxBytes)
            {
                // Truncation replaces the stored array, so later setters cannot recover the cut
                // bytes.
                byte[] newData = new byte[this.maxBytes];
                Array.Copy(this.data, newData, newData.Length);
                this.data = newData;
            }

            // min bytes: if set, pad zeroes to min
            if (this.minBytes > 0 && this.data.Length < this.minBytes)
            {
                // Applied after the max check; new array slots are zero, e.g. 3 bytes with min 8
                // gives the 3 bytes then 5 zeroes.
                byte[] newData = new byte[this.minBytes];
                Array.Copy(this.data, newData, this.data.Length);
                this.data = newData;
            }

            // Returns the internal array itself, not a copy.
            return this.data;
        }
    }
}
