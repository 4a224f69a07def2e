/*
 * Event data that carries an untyped Type value, set through the constructor or left null.
 */
using System;

namespace Port
{
	public class DataReceivedPortEventArgs : EventArgs
	{
		public object Type;

		public DataReceivedPortEventArgs()
		{
        }

        public DataReceivedPortEventArgs(object Type) : this()
		{
			this.Type = Type;
		}
	}
}
