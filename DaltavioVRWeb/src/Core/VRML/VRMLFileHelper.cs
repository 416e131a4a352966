using System.Text.RegularExpressions;
using UnityEngine;

namespace VRWeb.Core.VRML
{
    public static class VRMLFileHelper
    {
        /// <summary>
        /// The first line of a VRML file, such as "#VRML V2.0 utf8": version, then encoding.
        /// </summary>
        private static readonly Regex m_Header = new Regex(@"^#VRML V(\S+) \S+");

        /// <summary>
        /// Null, with an error logged, when the text does not begin with a VRML header line.
        /// </summary>
        public static VRMLFile LoadFromString(string text)
        {
            Match header = m_Header.Match(text);
            if (!header.Success)
            {
                Debug.LogError("Not a VRML file: the text does not begin with a #VRML header line");
                return null;
            }

            return new VRMLFile(header.Groups[1].Value, text);
        }
    }
}
