using System;
using System.Collections.Generic;

namespace Translators
{
    public class Xml_Parser
    {
        public string grab(string Node, ref string buffer)
        {
            int indexdeb = -1;
            int indexend = -1;
            string retval = "";
            indexdeb = buffer.LastIndexOf("<" + Node + ">");
            if (indexdeb >= 0) { indexend = buffer.LastIndexOf("</" + Node + ">"); }
            if ((indexdeb >= 0) && (indexend >= indexdeb))
            {
                retval = buffer.Substring(indexdeb + Node.Length + 2, (indexend - indexdeb) - (Node.Length + 2));
                buffer=buffer.Remove(indexdeb, (indexend - indexdeb) + Node.Length + 3);
            }
            return retval;
        }

        public static string grab_node(string Node, ref string buffer)
        {
            int indexdeb = -1;
            int indexend = -1;
            string retval = "";
            indexdeb = buffer.LastIndexOf("<" + Node + ">");
            if (indexdeb >= 0) { indexend = buffer.LastIndexOf("</" + Node + ">"); }
            if ((indexdeb >= 0) && (indexend >= indexdeb) && (buffer.Length>= indexend + Node.Length + 3))
            {
                retval = buffer.Substring(indexdeb + Node.Length + 2, (indexend - indexdeb) - (Node.Length + 2));
                try
                {
                    buffer = buffer.Remove(indexdeb, (indexend - indexdeb) + Node.Length + 3);
                }
                catch
                {
                    buffer = "";
                }
            }
            return retval;
        }
    }
}
