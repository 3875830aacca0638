/*
 * Loads one macro file and writes it back: 8 opaque bytes, a 16-byte checksum, then 20 macro
 * records (10 Ctrl, then 10 Alt, 7600 bytes). Reading happens in the constructor, so a missing or
 * unreadable file throws there. On write the checksum is recomputed with MD5 over the current
 * Ctrl-then-Alt record bytes. Edits made through the FFXIMacro objects returned by the getters are
 * therefore picked up without any extra call.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace FinalFantasyXITools.Macros
{
	public class FFXIMacroFile
	{
		#region Constants
		private const int LENGTH_UNKNOWN = 8;
		private const int LENGTH_CHECKSUM = 16;
		private const int LENGTH_UNKNOWN2 = 4;
		#endregion

		#region Data
		private byte[] _unknown;
		private byte[] _checkSum;
		private byte[] _unknown2;
		internal FFXIMacro[] _ctrlMacros;
		internal FFXIMacro[] _altMacros;
		private string _macroFilename;
		#endregion

		#region Properties
		public string MacroFileName
		{
			get { return _macroFilename; }
		}
		#endregion

		#region Constructors
		public FFXIMacroFile(string macroFilename) {
			_macroFilename = macroFilename;
			Initialize();
		}
		#endregion

		private void Initialize() {
			if(_ctrlMacros == null)
				_ctrlMacros = new FFXIMacro[10];
			if(_altMacros == null)
				_altMacros = new FFXIMacro[10];
			FileStream fs = null;
			BinaryReader br = null;
			try {
				// FileMode.Open throws if the file is absent. Once the reader exists, finally
				// closes it, and with it the stream, before any exception leaves the constructor.
				fs = new FileStream(_macroFilename, FileMode.Open);
				br = new BinaryReader(fs);
				_unknown = br.ReadBytes(8);
				_checkSum = br.ReadBytes(16);
				byte[] rawMacroBytes = new byte[FFXIMacro.SIZE_IN_BYTES];
				for(int i=0;i<_ctrlMacros.Length;i++) {
					// ReadBytes returns fewer bytes at the end of the stream, and FFXIMacro then
					// throws on the short buffer.
					rawMacroBytes = br.ReadBytes(FFXIMacro.SIZE_IN_BYTES);
					_ctrlMacros[i] = new FFXIMacro(rawMacroBytes);
				}
				for(int i=0;i<_altMacros.Length;i++) {
					rawMacroBytes = br.ReadBytes(FFXIMacro.SIZE_IN_BYTES);
					_altMacros[i] = new FFXIMacro(rawMacroBytes);
				}
				
			}
			finally {  if(br != null) br.Close(); }
			GenerateMD5();
		}

		private byte[] GenerateMD5() {
			// 20 records of 380 bytes give a 7600-byte buffer. The Ctrl-then-Alt order matches
			// WriteToFile, so the hash covers the record bytes in the order they are written.
			byte[] checksumBytes = new byte[FFXIMacro.SIZE_IN_BYTES*20];
			byte[] tempmacro = null;
			int index = 0;
			//process each control-macro into the macro data stream
			for(int i=0;i<_ctrlMacros.Length;i++) {
				tempmacro = _ctrlMacros[i].ToBytes();
				Buffer.BlockCopy(tempmacro, 0, checksumBytes, index, FFXIMacro.SIZE_IN_BYTES);
				index += FFXIMacro.SIZE_IN_BYTES;
			}
			//process each alt-macro into the macro data stream
			for(int i=0;i<_altMacros.Length;i++) {
				tempmacro = _altMacros[i].ToBytes();
				Buffer.BlockCopy(tempmacro, 0, checksumBytes, index, FFXIMacro.SIZE_IN_BYTES);
				index += FFXIMacro.SIZE_IN_BYTES;
			}
			MD5 hasher = new MD5CryptoServiceProvider();
			return hasher.ComputeHash(checksumBytes);
		}

		public bool WriteToFile(string filename) {
			// 8 + 16 + 20 × 380 = 7624 bytes.
			byte[] RawFileBytes = new byte[LENGTH_UNKNOWN+LENGTH_CHECKSUM+(FFXIMacro.SIZE_IN_BYTES*20)];

			int index = 0;
			//blit the unknown bytes
			Buffer.BlockCopy(_unknown,0,RawFileBytes,index,LENGTH_UNKNOWN);
			index += LENGTH_UNKNOWN;

			//generate the MD5 from the data from this point on.
			byte[] checksumBytes = GenerateMD5();

			//figure out what the MD5 should be here and store it.
			Buffer.BlockCopy(checksumBytes, 0, RawFileBytes, index, checksumBytes.Length);
			// MD5 output is always 16 bytes, so it fills the LENGTH_CHECKSUM slot exactly.
			index += LENGTH_CHECKSUM;

			//write out the macros
			byte[] tempmacro = null;
			for(int i=0;i<_ctrlMacros.Length;i++) {
				tempmacro = _ctrlMacros[i].ToBytes();
				Buffer.BlockCopy(tempmacro, 0, RawFileBytes, index, FFXIMacro.SIZE_IN_BYTES);
				index += FFXIMacro.SIZE_IN_BYTES;
			}
			for(int i=0;i<_altMacros.Length;i++) {
				tempmacro = _altMacros[i].ToBytes();
				Buffer.BlockCopy(tempmacro, 0, RawFileBytes, index, FFXIMacro.SIZE_IN_BYTES);
				index += FFXIMacro.SIZE_IN_BYTES;
			}
			FileStream fs = new FileStream(filename, FileMode.OpenOrCreate);
			BinaryWriter bw = new BinaryWriter(fs);
			bw.Write(RawFileBytes);
			bw.Close();
			return true;
		}

		public bool WriteToFile() {
			// Saves back to the path given to the constructor. An empty or null name returns false
			// instead of throwing.
			if(_macroFilename == null || _macroFilename.Length == 0) {
				return false;
			}
			return WriteToFile(_macroFilename);
		}

		public FFXIMacro GetAltMacro(int Index) {
			// Valid indexes are 0–9; any other index returns null rather than throwing.
			if(Index < 0 || Index > 9) {
				return null;
			}
			return _altMacros[Index];
		}
		public FFXIMacro GetControlMacro(int Index) {
			if(Index < 0 || Index > 9) {
				return null;
			}
			return _ctrlMacros[Index];
		}
	}
}
