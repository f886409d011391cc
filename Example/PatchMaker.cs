// Makes the patch server's files with the launcher's own functions (MGFileEntry, MGVersionControll):
//   makepatch <old folder> <new folder> <patch zip>   one step's zip with its conf.txt
//   makepatch version <patch folder> <v1> <v2> ...    the version list
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using MGPatcherClient.Core;

public static class PatchMaker
{
	public static int Run(string[] args)
	{
		if (args[0] == "version")
			Console.WriteLine(MGVersionControll.CreateVersionFile(args[1], args[2..]));
		else
			Make(args[0], args[1], args[2]);
		return 0;
	}

	public static void Make(string oldFolder, string newFolder, string zipPath)
	{
		Directory.CreateDirectory(oldFolder);
		List<MGFileEntry.FileEntry> list = MGFileEntry.GetFolderDifference(oldFolder, newFolder, new string[0], (p, s) => { });
		using (ZipOutputStream zip = new ZipOutputStream(File.Create(zipPath)))
		{
			Add(zip, "conf.txt", System.Text.Encoding.UTF8.GetBytes("// " + Path.GetFileName(zipPath) + "\n" + list.Count + "\n" + MGFileEntry.FileEntryListToString(list)));
			foreach (MGFileEntry.FileEntry e in list)
			{
				string name = e.filename.Replace('\\', '/');
				if (e.entryType == MGFileEntry.FileEntry.EntryType.Added)
					Add(zip, name, File.ReadAllBytes(Path.Combine(newFolder, e.filename)));
				else if (e.entryType == MGFileEntry.FileEntry.EntryType.Modified)
					Add(zip, name, MGFileEntry.CreatePatchFor(Path.Combine(oldFolder, e.filename), Path.Combine(newFolder, e.filename), MGFileEntry.blockSize, (p, s) => { }));
				Console.WriteLine(e.entryType + " " + name);
			}
		}
	}

	static void Add(ZipOutputStream zip, string name, byte[] data)
	{
		zip.PutNextEntry(new ZipEntry(name) { Size = data.Length });
		zip.Write(data, 0, data.Length);
		zip.CloseEntry();
	}
}
