/*
 * Turns objects of type T into indented JSON and back with Json.NET, and packs or unpacks that
 * JSON as bytes in a chosen conversion mode. Every path without explicit settings falls back to
 * the shared default from GFFSerializationSettings. SerializedAndConvert writes JSON bytes through
 * LZ4 and optionally encryption. TryToDeserialize reverses this through
 * DataEncryptor.ConvertToPlainTest, first with the requested or game-wide mode, then with each
 * other mode until one parses.
 */
using UnityEngine;
using System;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using SimpleJSON;


/// <summary>
/// Static tools to create and read tables from json
/// </summary>
public class GFFSerializator<T> where T : new() {

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static string Serialize(T _object, JsonSerializerSettings _settings = null) {
        if (_settings == null)
        {
            // A null settings argument means the shared default, which uses TypeNameHandling.All.
            _settings = GFFSerializationSettings.Instance.DefaultSerializerSettings;
        }
        return JsonConvert.SerializeObject(_object, Newtonsoft.Json.Formatting.Indented, _settings);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static string Serialize(T _object, TypeNameHandling _typeNameHandling) {
        // Builds fresh settings so the requested type-name mode applies only to this call.
        JsonSerializerSettings settings = GFFSerializationSettings.Instance.CreateSelializerSettings(_typeNameHandling);
        return GFFSerializator<T>.Serialize(_object, settings);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static T Deserialize(byte[] _object, TypeNameHandling? _typeNameHandling = null) {
        // The bytes are read as UTF-8 JSON; a null array makes GetString throw, which
        // TryToDeserialize relies on catching.
        var str = System.Text.Encoding.UTF8.GetString(_object);
        // Without a type name handling the default settings are used.
        return _typeNameHandling.HasValue ? GFFSerializator<T>.Deserialize(str, _typeNameHandling.Value) : GFFSerializator<T>.Deserialize(str, null);

    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static T Deserialize(string _object, TypeNameHandling _typeNameHandling) {
        JsonSerializerSettings _settings = GFFSerializationSettings.Instance.CreateSelializerSettings(_typeNameHandling);
        return GFFSerializator<T>.Deserialize(_object, _settings);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static T Deserialize(string _object, JsonSerializerSettings _settings = null)
    {
        if (_settings == null)
        {
            _settings = GFFSerializationSettings.Instance.DefaultSerializerSettings;
        }
        return JsonConvert.DeserializeObject<T>(_object, _settings);
    }

    /// <summary>
    ///  Tries to deserialize the file bytes received, falling back to the other conversion modes on failure.
    /// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public static T TryToDeserialize(byte[] _fileBytes, out bool _hasErrors, ConversionMode _conversionMode = ConversionMode.None) {
        T result = default(T);
		byte[] itemConverted = null; 
        _hasErrors = false;
		// None means the game's current write mode, the same rule ConvertToPlainTest applies.
		if(_conversionMode == ConversionMode.None) {
			_conversionMode = GameFSM.Instance.writeMode;
		}
		try
		{
			// ConvertToPlainTest returns null for a mode it has no branch for; Deserialize then
			// throws on the null and the catch below records the failure.
			itemConverted = DataEncryptor.ConvertToPlainTest(_fileBytes, _conversionMode);
			result = GFFSerializator<T>.Deserialize(itemConverted);
		}
		catch(System.Exception e)
		{
			var w = string.Format("[WARNING] Fail to type {1} using Method: {2} Exception: {0}",e, typeof(T).ToString(), _conversionMode.ToString());
			_hasErrors = true;
		}

		// On failure the other modes are tried in enum order. For example, a file written
		// CompressedAndEncrypted but read while the write mode is Compressed first fails the LZ4
		// attempt. Compressed is then skipped, and CompressedAndEncrypted is tried.
		if(_hasErrors || itemConverted == null) {
			var cModes = Enum.GetValues(typeof(ConversionMode));
			_hasErrors = false;
			foreach (var m in cModes)
			{
				var mode = (ConversionMode)m;
				// None only stands for the write mode, and the requested mode has already failed,
				// so neither is retried.
				if(mode == ConversionMode.None || mode == _conversionMode) {
					continue;
				}
			
				try
				{
					itemConverted = DataEncryptor.ConvertToPlainTest(_fileBytes, mode);
					result = GFFSerializator<T>.Deserialize(itemConverted);
					// A success clears the error left by an earlier failed mode.
					_hasErrors = false;
				}
				catch(System.Exception e)
				{

					var w = string.Format("[WARNING] Fail to deserialize: Type {0} Using Method: {1}. Exception {2}", typeof(T), mode, e);
					_hasErrors = true;
				}

				// The first mode that both converts and parses wins; later modes are not tried.
				if(!_hasErrors && itemConverted != null)
				{
					break;
				}
			}
            
            // When every tried mode failed, _hasErrors is left true from the last attempt.
            if(_hasErrors || itemConverted == null) {
                var e = string.Format("[ERROR] Error to deserialize type {0} Using Method: {1} after trying all conversion methods", typeof(T),_conversionMode);
            }
        }
        // Without a successful parse this is default(T), null for reference types, so callers must
        // check _hasErrors.
        return result;
    }

	/// <summary>
	/// Create an serialized byte array and then converts it with the selected conversion mode.
	/// </summary>
	/// <param name="_object">The file to be convetyed and serialized.</param>
	/// <param name="_conversionMode">The conversion mode selected.</param>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public static byte[] SerializedAndConvert(T _object, ConversionMode _conversionMode) {
		byte[] itemConverted = null;
		// Passing null picks the default settings, so the output carries full type names as the
		// default reading settings expect.
		string json = GFFSerializator<T>.Serialize(_object, null);
		itemConverted = System.Text.Encoding.UTF8.GetBytes (json);
		if (_conversionMode == ConversionMode.Compressed) {
			// Realiza la conversión.
			itemConverted = DataCompressor.LZ4Compress(itemConverted);
        }
        else if (_conversionMode == ConversionMode.CompressedAndEncrypted)
        {
            // Compresses with LZ4, then encrypts, returning the raw salt, IV and ciphertext bytes.
            itemConverted = DataEncryptor.Plain2CryptedAndZipped(itemConverted);
        }
        else
        {
			// Any other mode, None included, yields null rather than plain JSON bytes, so callers
			// must pass Compressed or CompressedAndEncrypted.
			return null;
		}

		return itemConverted;
	}


}
