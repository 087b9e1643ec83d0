using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the player's saves (progress slots, options, playlists, level data) as files under the
/// folder given to init. The container number only matters on consoles; on the desktop every
/// container is the same folder. Callbacks run before the call returns: Load hands over null when
/// the file does not exist.
/// </summary>
public sealed class StorageFactory
{
	private string folder;

	public bool IsWriteDisabled { get; set; }

	public void init(string folder, bool writeDisabled)
	{
		this.folder = folder;
		IsWriteDisabled = writeDisabled;
		Directory.CreateDirectory(folder);
	}

	private string FilePath(string name)
	{
		return Path.Combine(folder, name);
	}

	public void Save(int container, string name, byte[] data)
	{
		Save(container, name, data, null, null);
	}

	public void Save(int container, string name, byte[] data, OnSaveLoadFinish callback, object param)
	{
		if (!IsWriteDisabled)
		{
			string path = FilePath(name);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			// Written beside the file and then moved over it, so a crash never leaves half a save.
			string temp = path + ".tmp";
			File.WriteAllBytes(temp, data);
			File.Move(temp, path, true);
		}
		if (callback != null)
		{
			callback(data, param);
		}
	}

	public void Load(int container, string name, OnSaveLoadFinish callback)
	{
		Load(container, name, callback, null);
	}

	public void Load(int container, string name, OnSaveLoadFinish callback, object param)
	{
		string path = FilePath(name);
		byte[] data = null;
		if (File.Exists(path))
		{
			data = File.ReadAllBytes(path);
		}
		if (callback != null)
		{
			callback(data, param);
		}
	}

	public void Delete(int container, string name, OnSaveLoadFinish callback)
	{
		if (!IsWriteDisabled)
		{
			string path = FilePath(name);
			if (File.Exists(path))
			{
				File.Delete(path);
			}
		}
		if (callback != null)
		{
			callback(null, null);
		}
	}
}
