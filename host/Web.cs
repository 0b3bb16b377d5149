// The start: points the game's server names at this machine.
using System;
using UnityEngine;

namespace Host
{
	static class Web
	{
		/// <summary>
		/// The game's servers are reached on this machine: GAME_SERVER_HOSTS names where
		/// (host=address:port, comma separated); unset, they go to port 8095 on loopback.
		/// </summary>
		public static void Configure () {
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_HOSTS")))
				WWW.HostMap["www.flightstats.example"] = WWW.HostMap["freegeoip.net"] = "127.0.0.1:8095";
		}
	}
}
