/*
 * Declares a delegate that maps a dial number string to a display name string.
 */
using System.Security;

using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;
using com.nordelor.jalvotix.cfg;

namespace com.nordelor.jalvotix.adaptor
{
    public delegate string SearchDisplayNameHandler(string dialNumber);
}
