// Stand-in for the audio device of managed DirectX (Microsoft.DirectX.AudioVideoPlayback),
// which can't be had here. It plays nothing: Play writes one line naming the file to standard
// output, so an alarm that sounds can be seen.
using System;
using System.IO;

namespace Microsoft.DirectX.AudioVideoPlayback
{
	public class Audio : IDisposable
	{
		private string _fileName;
		private bool _playing;
		private bool _disposed;
		private double _currentPosition;

		public event EventHandler Ending;

		/// <summary>
		/// Throws when the file can't be opened, as the device does.
		/// </summary>
		public Audio(string fileName) {
			File.OpenRead(fileName).Close();
			_fileName = fileName;
		}

		public bool Playing { get { return _playing; } }

		public bool Disposed { get { return _disposed; } }

		public double CurrentPosition {
			get { return _currentPosition; }
			set { _currentPosition = value; }
		}

		public void Play() {
			_playing = true;
			Console.WriteLine("Playing sound: " + _fileName);
		}

		public void Stop() {
			_playing = false;
			_currentPosition = 0;
		}

		public void Dispose() {
			_playing = false;
			_disposed = true;
		}
	}
}
