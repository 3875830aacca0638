/*
 * Decodes one 380-byte macro record into fields and encodes it back with ToBytes in the same
 * order: 4 opaque bytes, six 61-character lines, an 8-character display name, then 2 opaque bytes
 * (4 + 366 + 8 + 2 = 380). Each byte becomes one char on read and one byte on write. Text is
 * padded with '\0', which the accessors trim on read.
 */
using System;

namespace FinalFantasyXITools.Macros
{
	public class FFXIMacro
	{
		#region Constants
		public static readonly int LENGTH_UNKNOWN = 4;
		public static readonly int LENGTH_LINE = 61;
		public static readonly int LENGTH_DISPLAY = 8;
		public static readonly int LENGTH_UNKNOWN2 = 2;
		public static readonly int LINES_PER_MACRO = 6;
		public static readonly int SIZE_IN_BYTES = 380;
		#endregion

		#region Properties
		public string DisplayName
		{
			get {
				return new string(_displayName).TrimEnd('\0').Trim();
			}
			set {
				// A name longer than 8 characters is ignored without error, and the old name
				// stays.
				if(value.Length <= 8) {
					// A fresh array leaves the unused tail as '\0' characters, which the getter
					// trims on read.
					_displayName = new char[8];
					value.CopyTo(0, _displayName, 0, value.Length);
				}
			}
		}
		#endregion

		#region Data
		internal byte[] _unknown = new byte[4];
		internal char [][] _macroLines = new char[6][];
		internal char[] _displayName = new char[8];
		internal byte[] _unknown2 = new byte[2];
		#endregion

		#region Constructors
		internal FFXIMacro(byte[] rawBytes)
		{
			Initialize(rawBytes);
		}
		#endregion

		/// <summary>
		/// Reads strictly in sequence through index: the lines take offsets 4–369, the name 370–377
		/// and the trailing bytes 378–379. A buffer shorter than 380 bytes throws.
		/// </summary>
		private void Initialize(byte[] rawBytes) {
			int index = 0;
			Buffer.BlockCopy(rawBytes, index, _unknown, 0, FFXIMacro.LENGTH_UNKNOWN);
			index += FFXIMacro.LENGTH_UNKNOWN;
			byte[] temp = new byte[FFXIMacro.LENGTH_LINE];
 			Buffer.BlockCopy(rawBytes, index, temp, 0, FFXIMacro.LENGTH_LINE);
			for(int i=0;i<FFXIMacro.LINES_PER_MACRO;i++) {
				_macroLines[i] = new char[FFXIMacro.LENGTH_LINE];
				for(int j=0;j<FFXIMacro.LENGTH_LINE;j++) {
					_macroLines[i][j] = (char)rawBytes[index++];
				}
			}
			for(int i=0;i<FFXIMacro.LENGTH_DISPLAY;i++) {
				_displayName[i] = (char)rawBytes[index++];
			}
			Buffer.BlockCopy(rawBytes, index, _unknown2, 0, FFXIMacro.LENGTH_UNKNOWN2);
		}

		public byte[] ToBytes() {
			int index = 0;
			byte[] result = new byte[FFXIMacro.SIZE_IN_BYTES];
			Buffer.BlockCopy(_unknown, 0, result, index, FFXIMacro.LENGTH_UNKNOWN);
			index += FFXIMacro.LENGTH_UNKNOWN;
			for(int i=0;i<FFXIMacro.LINES_PER_MACRO;i++) {
				for(int j=0;j<FFXIMacro.LENGTH_LINE;j++) {
					// The cast to byte keeps only the low 8 bits of each char, so the 380-byte
					// size holds whatever the lines contain.
					result[index++] = (byte)_macroLines[i][j];
				}
			}
			for(int i=0;i<FFXIMacro.LENGTH_DISPLAY;i++) {
				result[index++] = (byte)_displayName[i];
			}
			Buffer.BlockCopy(_unknown2, 0, result, index, FFXIMacro.LENGTH_UNKNOWN2);
			return result;
		}

		public string GetMacroLine(int Index) {
			if(Index < 0 || Index > 5) {
				return "";
			} else {
				string res = new string(_macroLines[Index]);
				return res.Trim('\0'); //remove the padding.
			}
		}

		public void SetMacroLine(int Index, string NewLine) {
			if(Index < 0 || Index > 5) {
				return;
			}
			// The limit is 60 so that padding to 61 always leaves at least one '\0'. For example,
			// "abc" is stored as 3 characters plus 58 NULs. Longer text is ignored and the old
			// line stays.
			if(NewLine.Length > 60) {
				return;
			}
			//pad the macro out since we aren't using a buffer-manager to allocate storage
			NewLine = NewLine.PadRight(61, '\0');
			_macroLines[Index] = NewLine.ToCharArray();
		}
	}
}
