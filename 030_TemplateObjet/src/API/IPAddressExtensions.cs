/*
 * Formats an IP address as text: an IPv4 address as four dotted decimals, and an IPv6 address as
 * its first eight bytes in uppercase hex, grouped by two bytes with a colon after each group.
 */
#region USING

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Net;
using System.Net.Sockets;

#endregion

namespace TemplateObjet.API
{
	public static class IPAddressExtensions
	{

		public static string ToHostLongString(this IPAddress Addr)
		{
			if(Addr.AddressFamily == AddressFamily.InterNetworkV6)
			{
				// Only the first 8 of the 16 bytes are kept, e.g. 2001:db8:: gives
				// "2001:0DB8:0000:0000:" with a trailing colon.
				byte[] IPAddr = new byte[8];
				Array.Copy(Addr.GetAddressBytes(), 0, IPAddr, 0, 8);
				
				StringBuilder HostAdd = new StringBuilder(19);
				int hpos = 0;
				foreach (byte b in IPAddr)
				{
					HostAdd.Append(b.ToString("X2"));
					hpos += 2;											
					if((hpos % 4) == 0) HostAdd.Append(":");					
				}
				return HostAdd.ToString();
			}
			else
			{
				byte[] IPAddr = new byte[4];
				Addr.GetAddressBytes().CopyTo(IPAddr, 0);

				StringBuilder HostAdd = new StringBuilder(15);

				int pos = 1;
				foreach (byte b in IPAddr)
				{
					HostAdd.Append(b.ToString());
					if(pos<4) HostAdd.Append(".");
					pos++;
				}
				return HostAdd.ToString();
			}
		}
	}
}
