using System;
using System.Collections.Generic;

namespace Translators
{
    public class BytesToString
    {
        public static string HexStr(byte[] p)
        {
            char[] chars = new char[p.Length * 2 + 2];
            chars[0] = '0'; chars[1] = 'x';
            byte digit;
            int i = 0;
            int j = 2;
            while (i < p.Length)
            {
                digit = (byte)(p[i] >> 4);
                chars[j] = (char)(digit > 9 ? digit + 0x37 : digit + 0x30);
                digit = (byte)(p[i] & 0x0F);
                chars[++j] = (char)(digit > 9 ? digit + 0x37 : digit + 0x30);
                ++i;
                ++j;
            }
            return new String(chars);
        }

        public static string CHR(byte value)
        {
            return Char.ConvertFromUtf32(Convert.ToInt32(value));
        }

        public static string chr(byte[] value, int startindex, int length)
        {
            string retval = string.Empty;
            if ((startindex + length) > value.GetUpperBound(0))
            {
                length = value.GetUpperBound(0) - startindex;
            }
            for (int t = startindex; t <= startindex + length; t++)
            {
                retval += Char.ConvertFromUtf32(Convert.ToInt32(value[t]));
            }
            return retval;
        }

        public static string CHR(byte[] values)
        {
            string retval = string.Empty;
            for (int t = 0; t <= values.GetUpperBound(0); t++)
            {
                retval += Char.ConvertFromUtf32(Convert.ToInt32(values[t]));
            }
            return retval;
        }

        public static byte ASC(string value, int index)
        {
            if (value.Length <= index)
            {
                return 0;
            }
            return Convert.ToByte(Char.ConvertToUtf32(value, index));
        }

        public static byte[] ASC(string value)
        {
            byte[] retval = new byte[value.Length];
            for(int t=0; t < value.Length; t++)
            {
                retval[t] = Convert.ToByte(Char.ConvertToUtf32(value,t));
            }
            return retval;
        }

        public static string Integer2String(int value, int size, bool MSBFirst)
        {
            string retval = "";
            List<string> strings = new List<string>();
            int sum = 0;
            for (int t = size - 1; t >= 0; t--)
            {
                int val = Convert.ToInt32(Math.Truncate((value - sum) / Math.Pow(256, t)));
                strings.Add(CHR(Convert.ToByte(val)));
                sum += Convert.ToInt32(val * Math.Pow(256, t));
            }
            if (MSBFirst)
            {
                for (int t = 0; t < size; t++)
                {
                    retval += strings[(size - 1) - t];
                }
            }
            else
            {
                for (int t = 0; t < size; t++)
                {
                    retval += strings[t];
                }
            }
            return retval;
        }

        public static int String2Integer(string Value, bool MSBFirst)
        {
            int retval = 0;
            for(int t=0; t < Value.Length; t++)
            {
                if (MSBFirst)
                {
                    retval += Convert.ToInt32(Convert.ToDouble(ASC(Value, t)) * Math.Pow(256, Value.Length - 1 - t));
                }
                else
                {
                    retval += Convert.ToInt32(Convert.ToDouble(ASC(Value, t)) * Math.Pow(256, t));
                }
            }
            return retval;
        }

        public static int GetBitsValues(int value, int bitpos, int length)
        {
            int bintoget = 0;
            for (int t = bitpos; t < (bitpos + length); t++)
            {
                bintoget += Convert.ToInt32(Math.Pow(2, t));
            }
            value = value & bintoget;
            value = Convert.ToInt32(value / Math.Pow(2, bitpos));
            return value;
        }

        public static char[] Int2Binary(int value, int size)
        {
            return Convert.ToString(value,2).PadLeft(size,'0').ToCharArray();
        }

        public static int Binary2Int(char[] value)
        {
            return Convert.ToInt32(new String(value),2);
        }
    }
}
