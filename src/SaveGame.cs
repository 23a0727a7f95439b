/*
 * Persists a save object of type T as files under the persistent data folder, and keeps the last
 * loaded or overwritten instance in a static cache. Save writes a length-prefixed byte payload to
 * a temporary, uniquely named file and then moves it onto the principal path; when an older
 * principal exists, it becomes the backup. Load returns the cached instance unless told to ignore
 * it. Otherwise it reads the principal file in the format the conversion mode selects, and falls
 * back to the backup if that read throws. One path helper builds every name, so Save, Load and
 * Delete agree on where files are.
 */
using System;
using System.IO;
using UnityEngine;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using Object = UnityEngine.Object;

/// <summary>
/// T needs a parameterless constructor because each loader starts from new T(). That fresh instance
/// is what comes back when no file exists or every read fails.
/// </summary>
public class LocalSaveGame<T> where T: new()
{
	public static readonly string SAVEGAME_COMPRESSED_EXTENSION;
	public static readonly string SAVEGAME_PLAIN_EXTENSION;
	public static readonly string DATA_PATH;
	public static readonly string PERSISTENT_DATA_PATH;

	static string filePath;


	[MethodImpl(MethodImplOptions.NoInlining)]
	public LocalSaveGame()
	{
	}

	static LocalSaveGame()
	{
		SAVEGAME_COMPRESSED_EXTENSION = "enc";
		SAVEGAME_PLAIN_EXTENSION = "json";
		DATA_PATH = Application.dataPath;
		PERSISTENT_DATA_PATH = Application.persistentDataPath;
		filePath = string.Empty;
	}

	/// <summary>
	/// Load and OverwriteData set this. While it is non-null, Load returns it without reading disk
	/// unless _ignoreAlreadyLoadedSaveGame is true.
	/// </summary>
	public static T LoadedSaveGame { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void Save(string _fileName, byte[] _data, ConversionMode _writeMode= ConversionMode.CompressedAndEncrypted)
    {
		if (_data == null)
		{
			return;
		}

		// The GUID suffix gives each save a fresh temp file. The principal and backup share one
		// name, with the backup placed in the Backup/ subfolder.
		string tempPath = GetCompleteAndUniquePath(_fileName, _writeMode, true, false);
		string principalPath = GetCompleteAndUniquePath(_fileName, _writeMode, false, false);
		string backupPath = GetCompleteAndUniquePath(_fileName, _writeMode, false, true);

		// No file is touched while GameFSM.Instance is null.
		if (GameFSM.Instance == null)
		{
			return;
		}

		using (BinaryWriter writer = new BinaryWriter(File.Open(tempPath, FileMode.Create)))
		{
			// A 4-byte length prefix comes first, and the compressed loaders read it back. Here
			// the mode only chooses the file extension, so _data must already be encoded.
			writer.Write(_data.Length);
			writer.Write(_data, 0, _data.Length);
		}

		try
		{
			bool fileExist = File.Exists(tempPath);
			bool principalExist = File.Exists(principalPath);

			if (fileExist && principalExist)
			{
				// The temp file becomes the principal, and the previous principal is kept at
				// backupPath.
				File.Replace(tempPath, principalPath, backupPath);
			}
			else if (fileExist)
			{
				// On a first save there is no principal, so the temp file is just renamed and no
				// backup is made.
				File.Move(tempPath, principalPath);
			}
		}
		catch (System.Exception)
		{
			// Removing the temp file keeps failed saves from leaving GUID-named files behind.
			if (File.Exists(tempPath))
			{
				File.Delete(tempPath);
			}
		}
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static T Load(string _fileName, ConversionMode fileMode, bool _ignoreAlreadyLoadedSaveGame = false)
    {
		if (LoadedSaveGame != null && !_ignoreAlreadyLoadedSaveGame)
		{
			return LoadedSaveGame;
		}

		T result = new T();

		string completePrincipalPath = GetCompleteAndUniquePath(_fileName, fileMode, false, false);
		string completeBackupPath = GetCompleteAndUniquePath(_fileName, fileMode, false, true);

		FileInfo loadPath = new FileInfo(completePrincipalPath);
		FileInfo loadPathBackup = new FileInfo(completeBackupPath);

		try
		{
			// Both folders are created up front so that later saves have somewhere to write.
			if (!loadPathBackup.Exists && !loadPathBackup.Directory.Exists)
			{
				Directory.CreateDirectory(loadPathBackup.Directory.ToString());
			}

			// A missing principal is not an error, so result stays a fresh T and the backup is not
			// tried.
			if (!loadPath.Exists)
			{
				if (!loadPath.Directory.Exists)
				{
					Directory.CreateDirectory(loadPath.Directory.ToString());
				}
			}
			else
			{
				if (fileMode == ConversionMode.CompressedAndEncrypted)
				{
					result = CompressedAndEncryptedLoad(completePrincipalPath);
				}
				else if (fileMode == ConversionMode.Plain)
				{
					result = PlainLoad(completePrincipalPath);
				}
				else
				{
					// Every other mode is read as LZ4 data with a length prefix.
					result = CompressedLoad(completePrincipalPath);
				}
			}
		}
		catch (System.Exception)
		{
			// Any exception in the try block, including one from creating a folder, leads here. If
			// the backup also fails, the default T is kept.
			try
			{
				if (fileMode == ConversionMode.CompressedAndEncrypted)
				{
					result = CompressedAndEncryptedLoad(completeBackupPath);
				}
				else
				{
					result = CompressedLoad(completeBackupPath);
				}
			}
			catch(System.Exception)
			{

			}
		}

		// Even a default result is cached, so later Load calls return it without touching disk.
		LoadedSaveGame = result;
		
		return result;
	}
    /// <summary>
    /// Sobreescribe los datos del savegame cargado, pero no el savegame en el disco duro.
    /// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static T OverwriteData(T _newData)
	{
		LoadedSaveGame = _newData;

		return _newData;
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static T CompressedAndEncryptedLoad(string path)
	{
		T result = new T();

		using (BinaryReader br = new BinaryReader(File.Open(path, FileMode.Open)))
		{
			// The prefix says how many bytes follow. Those bytes are decrypted and decompressed
			// before deserializing.
			int dataCount = br.ReadInt32();
			byte[] buffer = br.ReadBytes(dataCount);

			try
			{
				byte[] data = DataEncryptor.CryptedAndZipped2Plain(buffer);

				result = GFFSerializator<T>.Deserialize(data);
			}
            catch (System.Exception ex)
            {
				throw ex;
            }
		}

		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static T CompressedLoad(string path)
	{
		T result = new T();

		using (BinaryReader br = new BinaryReader(File.Open(path, FileMode.Open)))
		{
			try
			{
				int dataCount = br.ReadInt32();
				byte[] buffer = br.ReadBytes(dataCount);
				byte[] data = DataCompressor.LZ4Decompress(buffer);

				result = GFFSerializator<T>.Deserialize(data);
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
		}

		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static T PlainLoad(string path)
	{
		T result = new T();

		using (StreamReader sr = new StreamReader(path))
		{
			string dataString = sr.ReadToEnd();
			// An empty file yields a fresh T instead of deserializing an empty string.
			if (dataString.Length != 0)
			{
				result = GFFSerializator<T>.Deserialize(dataString);
			}
		}

		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static string GetCompleteAndUniquePath(string _fileName, ConversionMode fileMode, bool _randomId, bool _backup)
	{
		string result;
		string savePath = GetSaveFolderRoot();

		if(_backup)
		{
			savePath += "Backup/";
		}

		// The account name is part of the file name, so each OS user has separate saves.
		string userName = Environment.UserName;
		
		// Every mode except Plain gets the compressed extension.
		string ext = fileMode != ConversionMode.Plain ? SAVEGAME_COMPRESSED_EXTENSION : SAVEGAME_PLAIN_EXTENSION;
		string id = !_randomId ? string.Empty : ("_" + Guid.NewGuid().ToString());

		// For example, "slot1" for user "player" in a non-plain mode gives
		// <root>/slot1_player.enc, backup <root>/Backup/slot1_player.enc, and temp
		// <root>/slot1_player_<guid>.enc.
		result = string.Format("{0}{1}_{2}{3}.{4}", savePath, _fileName, userName, id, ext);

		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static string GetSaveFolderRoot()
	{
		string savePath = string.Empty;

		savePath = string.Format("{0}{1}", PERSISTENT_DATA_PATH, "/");

		return savePath;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void Delete(string _fileName, bool _plain)
	{
		if (!string.IsNullOrEmpty(_fileName))
		{
			// Only the principal file is deleted, and the backup copy stays.
			string completePath = GetCompleteAndUniquePath(_fileName, _plain ? ConversionMode.Plain : ConversionMode.CompressedAndEncrypted, false, false);

			if (File.Exists(completePath))
			{
				File.Delete(completePath);
			}
		}
	}

}

public class SaveFileOptions : ICloneable
{
	public bool wantCompress;
	public bool wantEncrypt;
	
    public bool wantLocalSave;
	public bool allowUpload;
	
	public string customPrefix;
	#region ICloneable Members

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual object Clone()
	{
		// The copy is shallow, but every field is a bool or an immutable string, so changing the
		// clone never affects the original.
		SaveFileOptions cloned = this.MemberwiseClone() as SaveFileOptions;

		return cloned;
	}
	#endregion
}
