namespace FinalFantasyTools.FinalFantasyXITimer
{
	using System;
	using System.Windows.Forms;
	using System.IO;
	using System.Timers;


	using System.Runtime.Serialization.Formatters.Soap;
	using System.Runtime.Serialization.Formatters.Binary;
    using Microsoft.DirectX.AudioVideoPlayback;
    /// <summary>
    /// AlarmState encapsulates two potential values: NotAlarming and Alarming.
    /// This enum is used to: 
    /// RSE: determine if a time selection ComboBox should be disabled or not;
    /// Moon: determine if the background color for a label should be normal (NotAlarming) or 
    /// red (Alarming)
    /// </summary>
	internal enum AlarmState
	{
		/// <summary>
		/// The explicit values 0 and 1 keep the numeric meaning stable in case the values are
		/// stored or compared as integers.
		/// </summary>
		NotAlarming = 0,
		Alarming = 1
	}

    /// <summary>
    /// SoundPlayer2 provides an alternative to the System.Media.SoundPlayer class, which became
    /// available in .NET 2.0. Given that this project uses .NET 1.1, it was necessary to create
    /// a drop-in replacement using the DirectX managed support for audio, that would be functionally
    /// similar. While not identical, the SoundPlayer2 class does support the essential methods/properties
    /// of the SoundPlayer class, and thus for the project at hand, I've found it to be a reasonable
    /// substitute.
    /// </summary>
    [Serializable]
    public class SoundPlayer2 : IDisposable
    {
        /// <summary>
        /// Stays null until Init succeeds; every public method checks for null first, so calling
        /// them before Init or after Dispose does nothing.
        /// </summary>
        private Audio _audio = null;
        private bool _loop = false;

        #region Public Methods/Ctor
        /// <summary>
        /// Public ctor. 
        /// </summary>
        public SoundPlayer2()
        {
        }

        /// <summary>
        /// Init initializes the player. 
        /// </summary>
        /// <param name="FileName">Filename of the sound file to be played</param>
        /// <param name="Loop">Should the sound file be looped or not</param>
        /// <returns>boolean. True if the file was loaded; false if the sound file
        /// does not exist or the underlying DirectX Audio class could not be instantiated.</returns>
        public bool Init(string FileName, bool Loop)
        {
            // Verify that the file exists
            if (File.Exists(FileName) == false)
                return false;

            try
            {
                // The flag is set before AdjustForLooping runs, because that method reads it to
                // decide whether to hook the Ending event.
                _loop = Loop;

                // Create the asset - should handle .au,.snd,.wav, and .mp3 files
                _audio = new Audio(FileName);

                // The Ending handler is attached only once, in Init; calling Init again on the
                // same instance replaces _audio without disposing the previous Audio object.
                AdjustForLooping();
            }
            catch (Exception Ex)
            {
                System.Diagnostics.Trace.WriteLine(Ex.Message);
                // Null is restored on failure so that Play, Stop and Dispose do nothing instead of
                // touching an object that was never built.
                _audio = null;
                return false;
            }

            if (_audio == null)
                return false;

            return true;
        }

        /// <summary>
        /// Play begins playing the sound file. 
        /// </summary>
        public void Play()
        {
            if (_audio == null)
                return;

            // The Playing check keeps a second Play call from restarting a sound that is already
            // running.
            if (_audio.Playing == false)
                _audio.Play();
        }

        /// <summary>
        /// Stop stops the playback of the sound file and resets the
        /// position of the sound file, so that the next play command
        /// will begin at the start of the file.
        /// </summary>
        public void Stop()
        {
            if (_audio == null)
                return;
            
            if (_audio.Playing == true)
                _audio.Stop();
        }

        /// <summary>
        /// Dispose disposes of the managed DirectX Audio object. This method
        /// should always be called, especially if the Looping feature is enabled as should
        /// the instance of this class fall out of scope, .NET would never
        /// Dispose of the managed Audio object and would consequently continue
        /// playing the file until the program was shut down.
        /// </summary>
        public void Dispose()
        {
            if (_audio == null)
                return;

            // Playback is stopped before disposing so that a looping sound does not keep playing.
            Stop();

            if (_audio.Disposed == false)
                _audio.Dispose();
        
            // Clearing the field makes a second Dispose call do nothing, because the null check
            // returns at once.
            _audio = null;
        }
        #endregion Public Methods/Ctor

        #region Private Methods
        /// <summary>
        /// AdjustForLooping adjusts the Audio object to either loop
        /// playback or not loop playback. If looping is enabled,
        /// we need to be notified when the file is about to complete (via
        /// the Ending event) and do a simple position adjustment - visit the
        /// handler _audio_Ending for the task at hand.
        /// </summary>
        private void AdjustForLooping()
        {
            if (_audio == null)
                return;

            if (_loop == true)
                _audio.Ending += new EventHandler(_audio_Ending);
        }

        /// <summary>
        /// _audio_Ending is called internally by the DirectX Audio object for
        /// Audio files that are nearing the end of playback. This method
        /// does a simple position reset of the asset - it thus greatly simplifies
        /// playback looping. Without this general approach, we would have to do
        /// one of two things: 1. We could simply sleep for the amount of the total
        /// time of the sound file (Duration property) and then call Stop/Play alternatively;
        /// 2. We could break out of play loop entirely and dispose of the SoundPlayer2
        /// object entirely, and create a new one.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void _audio_Ending(object sender, EventArgs e)
        {
            if (_audio == null)
                return;

            // Moving the position back to 0.0 just before the end makes playback continue from the
            // start, which produces the loop without calling Stop and Play.
            _audio.CurrentPosition = 0.0d;
        }
        #endregion Private Methods
    }
}
