// Stand-in for the maker's PritatroSolutions.SubscriberTools.Library (not to be had here):
// checks that a text is a dotted IPv4 address.
using System.Linq;

namespace PritatroSolutions.SubscriberTools.Library
{
    public static class IpAddressUtility
    {
        /// <summary>
        /// True only for four dot-separated decimal numbers of 0 to 255.
        /// </summary>
        public static bool CheckIPformats(string ipAddress)
        {
            string[] parts = ipAddress.Split('.');
            byte value;
            return parts.Length == 4
                && parts.All(part => part.Length > 0 && part.All(char.IsDigit) && byte.TryParse(part, out value));
        }
    }
}
