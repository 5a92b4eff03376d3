using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace drataVio.core
{
	/// <summary>
	/// Keeps one object as a JSON file under Application.persistentDataPath.
	/// </summary>
	public sealed class FileSerializer<T> where T : class
	{
		/// <summary>
		/// The object in the file; null when the file is missing or can't be read.
		/// </summary>
		public T Load(string file)
		{
			string path = Path.Combine(Application.persistentDataPath, file);
			if (!File.Exists(path))
				return null;

			try
			{
				return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
			}
			catch (Exception e)
			{
				Debug.LogWarning("couldn't read " + file + ": " + e.Message);
				return null;
			}
		}

		/// <summary>
		/// Writes obj to file and deletes the other files matching pattern (e.g. older versions).
		/// </summary>
		public void SaveOne(string file, string pattern, T obj)
		{
			string dir = Application.persistentDataPath;
			Directory.CreateDirectory(dir);
			foreach (string other in Directory.GetFiles(dir, pattern))
			{
				if (Path.GetFileName(other) != file)
					File.Delete(other);
			}
			File.WriteAllText(Path.Combine(dir, file), JsonConvert.SerializeObject(obj));
		}
	}
}
