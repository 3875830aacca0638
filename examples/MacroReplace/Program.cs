using System;
using FinalFantasyXITools.Macros;

namespace MacroReplace
{
	/// <summary>
	/// Replaces text in the named macros of a macro folder and saves the changed files.
	/// Usage: MacroReplace.exe FOLDER SEARCH REPLACEMENT CODE [CODE ...]
	/// A code is A (Alt) or C (Ctrl), the file 01 to 10 and the set 00 to 09, as in C0103.
	/// </summary>
	class Program
	{
		static int Main(string[] args) {
			if (args.Length < 4) {
				Console.Error.WriteLine("Usage: MacroReplace.exe FOLDER SEARCH REPLACEMENT CODE [CODE ...]");
				return 2;
			}
			FFXIMacroManager manager = new FFXIMacroManager();
			if (!manager.Initialize(args[0])) {
				Console.Error.WriteLine("The macro folder '{0}' could not be loaded.", args[0]);
				return 1;
			}

			string[,] titles = manager.GetMacroTitles(MacroType.Ctrl);
			for (int file = 0; file < 10; file++) {
				Console.Write("File {0:00}:", file + 1);
				for (int set = 0; set < 10; set++)
					Console.Write(" [{0}]", titles[set, file].TrimEnd('\0'));
				Console.WriteLine();
			}

			string[] codes = new string[args.Length - 3];
			Array.Copy(args, 3, codes, 0, codes.Length);
			manager.Replace(args[1], args[2], codes);
			if (!manager.SaveChanges(false)) {
				Console.Error.WriteLine("A changed macro file could not be written.");
				return 1;
			}

			foreach (string code in codes) {
				int file, set;
				if (code.Length != 5 || !int.TryParse(code.Substring(1, 2), out file) || !int.TryParse(code.Substring(3, 2), out set))
					continue;
				FFXIMacroFile macroFile = manager.GetMacroFile(file - 1);
				if (macroFile == null)
					continue;
				set = (set + 9) % 10;
				FFXIMacro macro = code[0] == 'A' ? macroFile.GetAltMacro(set) : macroFile.GetControlMacro(set);
				for (int line = 0; line < FFXIMacro.LINES_PER_MACRO; line++) {
					if (macro.GetMacroLine(line).Length > 0)
						Console.WriteLine("{0} line {1}: {2}", code, line + 1, macro.GetMacroLine(line));
				}
			}
			return 0;
		}
	}
}
