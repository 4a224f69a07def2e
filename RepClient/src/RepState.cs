using System;
using TemplateObjet;

namespace RepClient
{
	/// <summary>
	/// État du service (notification SERVICESTATE) : sens dans lesquels il propage les données.
	/// </summary>
	public class RepState : SerializableXml<RepState>
	{
		[Flags]
		public enum PropagateWay
		{
			Nothing = 0,
			Sender = 1,
			Receiver = 2
		}

		public PropagateWay IsPropagating;
	}
}
