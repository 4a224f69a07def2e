using System;

namespace Port
{
	/// <summary>
	/// A device port as the print drivers use it: RS232, USB, LPT.
	/// </summary>
	public interface IPort
	{
		bool IsCOM { get; }

		bool IsOpen { get; }

		void Open();

		void Close();

		void Flush();

		bool ControlWrite();

		void Write(byte donnee);

		void Write(string donnee);

		void Write(byte[] donnee);

		event EventHandler<PinChangedEventArgs> PinChangedEventHandler;
	}
}
