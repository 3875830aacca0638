/*
 * Holds the ten macro files of one folder and edits macro lines in them by text replacement.
 * Initialize must succeed before any other call, since it loads every FFXIMacroFile. Replace and
 * ReplaceStart find macros through MacroFromMacroCode, rewrite matching lines in memory, and
 * record each touched file once in _macroFilesToUpdate. SaveChanges then writes either that list
 * or all ten files. Edits go straight into the shared FFXIMacro line arrays, so objects handed out
 * by GetMacroFile see them at once.
 */
using System;
using System.IO;
using System.Collections;
using System.Security.Cryptography;
using System.Diagnostics;

namespace FinalFantasyXITools.Macros
{
	public class FFXIMacroManager
	{
		#region
		public static readonly int MACRO_FILE_COUNT = 10;
		#endregion

		#region Data
		private string[] _macroFilenames = { "mcr.dat", "mcr1.dat", "mcr2.dat", "mcr3.dat", "mcr4.dat", "mcr5.dat", "mcr6.dat", "mcr7.dat", "mcr8.dat", "mcr9.dat" };
		private FFXIMacroFile[] _macroFiles = new FFXIMacroFile[MACRO_FILE_COUNT];
		private string _macroPath;
		/// <summary>
		/// Each touched file appears here once. Only Initialize clears the list, so files stay
		/// listed after SaveChanges.
		/// </summary>
		private ArrayList _macroFilesToUpdate = new ArrayList();
		#endregion
		public FFXIMacroManager() {}

		public bool Replace(string searchString, string replacementString, string[] macroCodes) {
			FFXIMacro m = null;
			FFXIMacroFile mf = null;
			// Codes that fail to parse are skipped silently, and the method returns true
			// regardless.
			for(int i=0;i<macroCodes.Length;i++) {
				if(MacroFromMacroCode(macroCodes[i], out m, out mf)) {
					//did we find it?
					for(int j=0;j<FFXIMacro.LINES_PER_MACRO;j++) {
						string macroContents = new string(m._macroLines[j]);
						if(macroContents.IndexOf(searchString) != -1) {
							string newMacroString = macroContents.Replace(searchString, replacementString);
							newMacroString = newMacroString.TrimEnd(new char[] { '\0' });
							//does the replacement string end up being valid?
							if(newMacroString.Length <= 60) {
								// Re-padding to 61 keeps the fixed width that ToBytes copies. A
								// 58-character line that grows by 3 to 61 fails the check above
								// and is left unchanged.
								newMacroString = newMacroString.PadRight(61, '\0');
								m._macroLines[j] = newMacroString.ToCharArray();
								if(!_macroFilesToUpdate.Contains(mf)) {
									_macroFilesToUpdate.Add(mf);
								}
							}
						}
					}
				}
			}

			return true;
		}

		public bool ReplaceStart(string searchStartString, string replacementString, string[] macroCodes) {
			int counter = 0;
			FFXIMacro m = null;
			FFXIMacroFile mf = null;
			for(int i=0;i<macroCodes.Length;i++) {
				if(MacroFromMacroCode(macroCodes[i], out m, out mf)) {
					//did we find it?
					for(int j=0;j<6;j++) {
						string macroContents = new string(m._macroLines[j]);
						// StartsWith is tested on the padded 61-character string, so an empty
						// prefix matches every line, empty ones included.
						if(macroContents.StartsWith(searchStartString)) {
							// Only the prefix is swapped and the rest is kept; for example "/ma
							// Cure" with prefix "/ma " and replacement "/magic " becomes "/magic
							// Cure".
							string newMacroString = replacementString + macroContents.Substring(searchStartString.Length);
							newMacroString = newMacroString.TrimEnd(new char[] { '\0' });
							//does the replacement string end up being valid?
							if(newMacroString.Length <= 60) {
								newMacroString = newMacroString.PadRight(61, '\0');
								m._macroLines[j] = newMacroString.ToCharArray();
								counter++;
								if(!_macroFilesToUpdate.Contains(mf)) {
									_macroFilesToUpdate.Add(mf);
								}
							}
						}
					}
				}
			}
			Console.WriteLine(string.Format("{0} replacements made.", counter));

			return true;
		}

		public override string ToString() {
			return base.ToString ();
		}

		public bool Initialize(string MacroPath) {
			_macroFilesToUpdate.Clear();
			// Appends a trailing backslash so file names can be concatenated; "macros" becomes
			// "macros\".
			if(MacroPath.LastIndexOf('\\') != (MacroPath.Length - 1)) {
				MacroPath += "\\";
			}
			_macroPath = MacroPath;
			//make sure this path exists.
			if(!Directory.Exists(_macroPath))
				return false;
			try {
				// A file that fails to load makes the whole call return false. Earlier slots are
				// left holding new objects and later slots keep their previous values.
				for(int i=0;i<MACRO_FILE_COUNT;i++) {
					_macroFiles[i] = new FFXIMacroFile(_macroPath + _macroFilenames[i]);
				}
			} catch {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Saves the changes made to the macros loaded in-memory.
		/// </summary>
		/// <param name="UpdateAll">Indicates whether all the macro files will be rewritten to disk, or just the ones we've actually modified</param>
		/// <returns>False if any file was not written</returns>
		public bool SaveChanges(bool UpdateAll) {
			bool saved = true;
			if(UpdateAll) {
				foreach(FFXIMacroFile mf in _macroFiles) {
					try {
						bool res = mf.WriteToFile();
						if(!res) {
							saved = false;
							Trace.WriteLine(string.Format("Call to WriteToFile() returned false for '{0}'.", mf.MacroFileName));
						}
					} catch(Exception ex) {
						saved = false;
						Trace.WriteLine(string.Format("Call to WriteToFile() generated an exception for '{0}'.", mf.MacroFileName));
						Trace.WriteLine(ex.Message);
					}
				}
			} else {
				// Only files changed by Replace or ReplaceStart are written.
				foreach(FFXIMacroFile mf in _macroFilesToUpdate) {
					try {
						if(!mf.WriteToFile()) saved = false;
					} catch {
						saved = false;
					}
				}
			}
			return saved;
		}

		/// <summary>
		/// A code is one letter, 'A' for Alt or 'C' for Ctrl, then a two-digit file number 01–10
		/// and a two-digit macro number 00–09, where 00 means the tenth. "C0203" gives file index 1
		/// and Ctrl macro index 2; "A1000" gives file index 9 and Alt macro index 9. Anything else
		/// returns false with both outputs null.
		/// </summary>
		private bool MacroFromMacroCode(string MacroCode, out FFXIMacro Macro, out FFXIMacroFile MacroFile) {
			Macro = null;
			MacroFile = null;
			if(MacroCode.Length != 5 ) {
				return false;
			}
			//grab the char and see if it means Alt or Ctrl
			char MacroControl = MacroCode[0];
			switch(MacroControl) {
				case 'A': //intentional drop-thru
				case 'C':
					//grab the file number. [1..10]
					int FileNum;
					if(!int.TryParse(MacroCode.Substring(1,2), out FileNum) || FileNum < 1 || FileNum > 10) {
						return false;
					}
					int MacroSetNum;
					if(!int.TryParse(MacroCode.Substring(3,2), out MacroSetNum) || MacroSetNum < 0 || MacroSetNum > 9) {
						return false;
					}
					if(MacroSetNum == 0) {
						MacroSetNum = 10; //'00' means 10 in this interface.
					}
					int FileIndex = FileNum - 1;
					int MacroIndex = (MacroSetNum - 1) % 10; //Maps 1-9 to their machine index equivalents.
					MacroFile = _macroFiles[FileIndex];
					if(MacroControl == 'A') {
						Macro = MacroFile._altMacros[MacroIndex];
						return true;
					} else if(MacroControl == 'C') {
						Macro = MacroFile._ctrlMacros[MacroIndex];
						return true;
					}
 					break;
				default:
					break;
			}
			return false;
		}

		public string[,] GetMacroTitles(MacroType type) {
			string[,] vals = new string[10,10];
			for(int i=0;i<_macroFiles.Length;i++) {
				if(type == MacroType.Alt) {
					for(int j=0;j<_macroFiles[i]._altMacros.Length;j++) {
						// Needs a successful Initialize, since every file slot is dereferenced.
						// Rows are macro indexes and columns are file indexes. The raw 8-char
						// names come back untrimmed, NUL padding included, unlike DisplayName.
						vals[j,i] = new string(_macroFiles[i]._altMacros[j]._displayName);
					}
				} else {
					for(int j=0;j<_macroFiles[i]._ctrlMacros.Length;j++) {
						vals[j,i] = new string(_macroFiles[i]._ctrlMacros[j]._displayName);
					}
				}
			}
			return vals;
		}

		public FFXIMacroFile GetMacroFile(int Index) {
			if(Index < 0 || Index > 9) {
				return null;
			}
			return _macroFiles[Index];
		}
	}
}
