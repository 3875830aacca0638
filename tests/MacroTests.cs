/*
 * Builds ten macro files in a fresh temporary folder, then checks through FFXIMacroManager,
 * FFXIMacroFile and FFXIMacro that titles and lines load, that over-long edits are refused, that
 * written files carry an MD5 checksum, and that code-driven replacement changes only the named
 * macros and rewrites only their files. The constructor builds the folder again for each test and
 * Dispose deletes it, so no test sees another's edits.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using FinalFantasyXITools.Macros;
using Xunit;

namespace FinalFantasyXITools.Tests
{
	public class MacroTests : IDisposable
	{
		/// <summary>
		/// A file is a 24-byte header followed by twenty 380-byte macros. In each macro, six
		/// 61-byte lines start 4 bytes in and the name sits at offset 370, so a file is 24 + 20 ×
		/// 380 = 7624 bytes.
		/// </summary>
		private const int Header = 24, MacroSize = 380;
		private static readonly string[] Names = { "mcr.dat", "mcr1.dat", "mcr2.dat", "mcr3.dat", "mcr4.dat", "mcr5.dat", "mcr6.dat", "mcr7.dat", "mcr8.dat", "mcr9.dat" };
		private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		/// <summary>
		/// Writes ten macro files: macro m of file f (Ctrl 0-9, then Alt 0-9) is named "f{f}m{m}"
		/// and its first line is "/echo f{f}m{m}".
		/// </summary>
		public MacroTests() {
			Directory.CreateDirectory(_folder);
			for (int f = 0; f < Names.Length; f++) {
				byte[] data = new byte[Header + 20 * MacroSize];
				for (int m = 0; m < 20; m++) {
					int at = Header + m * MacroSize;
					string name = "f" + f + "m" + m;
					System.Text.Encoding.ASCII.GetBytes("/echo " + name).CopyTo(data, at + 4);
					System.Text.Encoding.ASCII.GetBytes(name).CopyTo(data, at + 4 + 6 * 61);
				}
				File.WriteAllBytes(Path.Combine(_folder, Names[f]), data);
			}
		}

		public void Dispose() {
			Directory.Delete(_folder, true);
		}

		private FFXIMacroManager Load() {
			FFXIMacroManager manager = new FFXIMacroManager();
			Assert.True(manager.Initialize(_folder));
			return manager;
		}

		[Fact]
		public void FolderLoadsTitlesAndLines() {
			FFXIMacroManager manager = Load();
			// Titles are indexed [macro, file] and padded with NUL characters. Alt titles hold
			// macros 10 to 19, so Alt slot 3 of file 2 is "f2m13".
			Assert.Equal("f2m3", manager.GetMacroTitles(MacroType.Ctrl)[3, 2].TrimEnd('\0'));
			Assert.Equal("f2m13", manager.GetMacroTitles(MacroType.Alt)[3, 2].TrimEnd('\0'));
			Assert.Equal("/echo f4m5", manager.GetMacroFile(4).GetControlMacro(5).GetMacroLine(0));
			Assert.Equal("/echo f4m15", manager.GetMacroFile(4).GetAltMacro(5).GetMacroLine(0));
			Assert.Equal("f4m15", manager.GetMacroFile(4).GetAltMacro(5).DisplayName);
			// Only files 0 to 9 and macros 0 to 9 of each kind exist, so index 10 gives null. Line
			// index 6 lies past the six lines and reads as empty.
			Assert.Null(manager.GetMacroFile(10));
			Assert.Null(manager.GetMacroFile(0).GetAltMacro(10));
			Assert.Equal("", manager.GetMacroFile(0).GetAltMacro(0).GetMacroLine(6));
		}

		[Fact]
		public void EditedLineAndNameAreWrittenWithChecksum() {
			string path = Path.Combine(_folder, "mcr3.dat");
			FFXIMacroFile file = new FFXIMacroFile(path);
			file.GetControlMacro(2).SetMacroLine(1, "/ma \"Cure\" <t>");
			file.GetAltMacro(9).DisplayName = "Heal";
			Assert.True(file.WriteToFile());

			FFXIMacroFile read = new FFXIMacroFile(path);
			Assert.Equal("/ma \"Cure\" <t>", read.GetControlMacro(2).GetMacroLine(1));
			Assert.Equal("/echo f3m2", read.GetControlMacro(2).GetMacroLine(0));
			Assert.Equal("Heal", read.GetAltMacro(9).DisplayName);
			byte[] bytes = File.ReadAllBytes(path);
			Assert.Equal(7624, bytes.Length);
			// Bytes 8 to 23 must equal the MD5 of the 7600 macro bytes after the header.
			Assert.Equal(MD5.Create().ComputeHash(bytes, Header, 20 * MacroSize), bytes.Skip(8).Take(16).ToArray());
		}

		[Fact]
		public void EditsOutsideTheLimitsAreRefused() {
			FFXIMacro macro = new FFXIMacroFile(Path.Combine(_folder, "mcr.dat")).GetControlMacro(0);
			// The 61-character line and the nine-character name are refused without throwing and
			// keep the old values, while a 60-character line is stored.
			macro.SetMacroLine(0, new string('x', 61));
			macro.DisplayName = "ninechars";
			Assert.Equal("/echo f0m0", macro.GetMacroLine(0));
			Assert.Equal("f0m0", macro.DisplayName);
			macro.SetMacroLine(0, new string('x', 60));
			Assert.Equal(new string('x', 60), macro.GetMacroLine(0));
			Assert.False(new FFXIMacroManager().Initialize(Path.Combine(_folder, "missing")));
		}

		[Fact]
		public void ReplaceChangesOnlyTheNamedMacrosAndSavesOnlyTheirFiles() {
			DateTime untouched = new DateTime(2001, 1, 1);
			// The old stamp lets the check below tell which files SaveChanges rewrote.
			foreach (string name in Names)
				File.SetLastWriteTime(Path.Combine(_folder, name), untouched);
			FFXIMacroManager manager = Load();
			// Ctrl set 01 of file 01 (mcr.dat) and Alt set 00, the tenth, of file 02 (mcr1.dat);
			// the rest are turned away.
			string[] codes = { "C0101", "A0200", "X0101", "C1101", "C0100x", "C01" };
			// Set 01 maps to index 0 and set 00 to index 9. So C0101 is Ctrl macro 0 of mcr.dat
			// ("f0m0") and A0200 is Alt macro 9 of mcr1.dat ("f1m19"). The other codes have an
			// unknown letter, file 11, or the wrong length.
			manager.Replace("echo", "say", codes);
			// ReplaceStart acts only at the start of a line: "/say f1m19" becomes "/p f1m19",
			// while "/say f0m0" does not begin with "f0" and stays as it is.
			manager.ReplaceStart("/say f1", "/p f1", codes);
			manager.ReplaceStart("f0", "g0", codes);
			Assert.True(manager.SaveChanges(false));

			FFXIMacroManager read = Load();
			Assert.Equal("/say f0m0", read.GetMacroFile(0).GetControlMacro(0).GetMacroLine(0));
			Assert.Equal("/p f1m19", read.GetMacroFile(1).GetAltMacro(9).GetMacroLine(0));
			Assert.Equal("/echo f0m1", read.GetMacroFile(0).GetControlMacro(1).GetMacroLine(0));
			Assert.Equal("/echo f0m19", read.GetMacroFile(0).GetAltMacro(9).GetMacroLine(0));
			Assert.Equal("/echo f1m9", read.GetMacroFile(1).GetControlMacro(9).GetMacroLine(0));
			for (int f = 0; f < Names.Length; f++)
				Assert.Equal(f < 2, File.GetLastWriteTime(Path.Combine(_folder, Names[f])) != untouched);

			// A changed file that can't be written is reported.
			read.Replace("say", "echo", codes);
			// A directory under mcr.dat's name makes that write fail, and both SaveChanges
			// variants must report it.
			File.Delete(Path.Combine(_folder, Names[0]));
			Directory.CreateDirectory(Path.Combine(_folder, Names[0]));
			Assert.False(read.SaveChanges(false));
			Assert.False(read.SaveChanges(true));
		}
	}
}
