/*
 * These are cancelable event arguments that also carry a track number. Only the int constructor
 * sets it, so the other two constructors leave Track at zero.
 */
using System.ComponentModel;

namespace RENSATIX.Identification.AAMVA.Magstripe
{
	public class MagstripeTrackErrorEventArgs : CancelEventArgs
	{
		#region Properties

		private readonly int track;
		public int Track { get { return this.track; } }

		#endregion Properties

		#region Constructor

		public MagstripeTrackErrorEventArgs(int track)
		{
			this.track = track;
		}

		public MagstripeTrackErrorEventArgs()
		{ }

		public MagstripeTrackErrorEventArgs(bool cancel) : base(cancel)
		{ }

		#endregion Constructor
	}
}
