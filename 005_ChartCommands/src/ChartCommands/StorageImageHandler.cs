using System;
using System.Collections;
using System.Threading;
using System.Web;
using System.IO;
using Dundas.Charting.WebControl;

namespace ChartCommands
{
	/// <summary>
	/// Internal class implementing the IImageHandler interface.
	/// </summary>
	internal class StorageImageHandler : IImageHandler
	{
		#region Private fields.

		// Hashtable which simulates image storage in memory.
		static private Hashtable _sharedMemoryStore;
		/// <summary>
		/// One reader-writer lock guards the shared table for every handler instance, because the
		/// table is static.
		/// </summary>
		static private ReaderWriterLock _memoryLock;

		#endregion

		#region Static constructor.

		/// <summary>
		/// Internal static constructor that allocates static fileds.
		/// </summary>
		static StorageImageHandler()
		{	
			// Initialize stream hashtable
			_sharedMemoryStore = new Hashtable();
			_memoryLock = new ReaderWriterLock();
		}

		#endregion // Static constructor.

		#region Constructor.

		internal StorageImageHandler()
		{
		}

		#endregion

		#region Private functions

		/// <summary>
		/// Throws an exception for a storage type that is not supported.
		/// </summary>
		/// <param name="settings">ImageStorageSettings structure containing settings for the implementer of the interface to follow when dealing with image storage.</param>
		private void ShowUnsupportedStorageTypeException(StorageSettings settings)
		{
            // Unsupported storage type
            throw new System.NotSupportedException(StringDecoder.Decode("ᒽᓑᓎᒉᓒᓖᓊᓐᓎᒉᓜᓝᓘᓛᓊᓐᓎᒉᓝᓢᓙᓎᒉ") + settings.StorageType.ToString() + StringDecoder.Decode("ᒉᓒᓜᒉᓗᓘᓝᒉᓜᓞᓙᓙᓘᓛᓝᓎᓍᒗ"));
		}

		/// <summary>
		/// Builds the file path for the specified key and makes sure it stays inside the storage directory.
		/// </summary>
		/// <param name="settings">ImageStorageSettings structure containing settings for the implementer of the interface to follow when dealing with image storage.</param>
		/// <param name="key">The URL-based identifier for the image.</param>
		/// <returns>The file path for the image.</returns>
		private static string GetFilePath(StorageSettings settings, string key)
		{
			// A null directory is treated as empty, so keys resolve against the process working
			// directory.
			string directory = settings.Directory ?? String.Empty;
			// Resolving to a full path lets the containment check below compare normalized paths,
			// so ".." segments in the key cannot pass it.
			string baseDir = Path.GetFullPath(directory.Length == 0 ? "." : directory);
			char last = directory.Length == 0 ? Path.DirectorySeparatorChar : directory[directory.Length - 1];
			if(last != Path.DirectorySeparatorChar && last != Path.AltDirectorySeparatorChar)
			{
				// A directory setting without a trailing separator is a file-name prefix, not a
				// folder, so the parent folder becomes the base. For example "C:\img\chart_" gives
				// base "C:\img\".
				baseDir = Path.GetDirectoryName(baseDir) ?? baseDir;
			}
			// A trailing separator stops a sibling such as "C:\img2" from matching the prefix
			// "C:\img".
			if(!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				baseDir += Path.DirectorySeparatorChar;
			}

			// The unresolved path is returned, so the file is opened relative to the working
			// directory exactly as the settings state it.
			string path = directory + key;
			// The comparison ignores case, so keys that differ from the directory only in letter
			// case are still accepted.
			if(!Path.GetFullPath(path).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
			{
				throw new ArgumentException("Invalid image key.", "key");
			}
			return path;
		}

		#endregion

		#region IImageHandler members

		/// <summary>
		/// Stores the specified data with the specified key, inside the image storage mechanism designed by the StorageSettings.StorageType property.
		/// </summary>
		/// <param name="settings">ImageStorageSettings structure containing settings for the implementer of the interface to follow when dealing with image storage.</param>
		/// <param name="key">The URL-based identifier for the image to store.</param>
		/// <param name="data">The displayable byte[] containing the image data.</param>
		void IImageHandler.Store(StorageSettings settings, string key, byte[] data)
		{
			if(settings.StorageType == StorageType.Memory)
			{
				// The lock waits up to ten seconds. On timeout ReaderWriterLock throws, and
				// nothing is stored.
				_memoryLock.AcquireWriterLock(10000);
				try 
				{
					// Indexer assignment overwrites any existing entry for the same key instead of
					// throwing on a duplicate.
					_sharedMemoryStore[key] = data;
				}
				finally
				{
					_memoryLock.ReleaseWriterLock () ; 
				}
			}
			else if(settings.StorageType == StorageType.File)
			{
				// File.Create truncates an existing file, so storing under the same key replaces
				// the earlier image.
				using(FileStream fs = System.IO.File.Create(GetFilePath(settings, key)))
				{
					fs.Write(data, 0, data.Length);
				}				
			}
			else
			{
				// This always throws, so an unsupported type never falls through silently.
				ShowUnsupportedStorageTypeException(settings);
			}
		}

		/// <summary>
		/// Retrieves image data from the image storage mechanism designed by the StorageSettings.StorageType property, according to the key parameter.
		/// </summary>
		/// <param name="settings">ImageStorageSettings structure containing settings for the implementer of the interface to follow when dealing with image storage.</param>
		/// <param name="key">The URL-based identifier for the image to store.</param>
		/// <param name="data">An out parameter identifying the byte[] containing the requested image buffer.  This parameter MUST be initialized in all code paths for this method.</param>
		void IImageHandler.Retrieve(StorageSettings settings, string key, out byte[] data)
		{
			// The empty buffer satisfies the out-parameter rule before any path can throw.
			data = new byte[0];
			
			if(settings.StorageType == StorageType.Memory)
			{
				_memoryLock.AcquireReaderLock(10000);
				try 
				{ 
					// A missing key yields null here, replacing the empty buffer.
					data = (byte[])_sharedMemoryStore[key];

					if(key.EndsWith(StringDecoder.Decode("ᒗᓜᓟᓐ")))
					{
						// Binary data does not hold the image format, so the
						// filename extension is checked to set the content type.
						HttpContext.Current.Response.ContentType  = StringDecoder.Decode("ᓒᓖᓊᓐᓎᒘᓜᓟᓐᒔᓡᓖᓕ");
					}
				}
				finally
				{
					_memoryLock.ReleaseReaderLock () ; 
				}
			}
			else if(settings.StorageType == StorageType.File)
			{
				using(FileStream fs = System.IO.File.OpenRead(GetFilePath(settings, key)))
				{
					data = new byte[fs.Length];
					// A single Read call is assumed to fill the whole buffer.
					fs.Read(data, 0, data.Length);

					if(key.EndsWith(StringDecoder.Decode("ᒗᓜᓟᓐ")))
					{
						// Binary data does not hold the image format, so the
						// filename extension is checked to set the content type.
						HttpContext.Current.Response.ContentType  = StringDecoder.Decode("ᓒᓖᓊᓐᓎᒘᓜᓟᓐᒔᓡᓖᓕ");
					}
				}
			}
			else
			{
				ShowUnsupportedStorageTypeException(settings);
			}
		}

		/// <summary>
		/// Removes the request image data from the storage mechanism designated by the StorageSettings.StorageType structure.
		/// </summary>
		/// <param name="settings">ImageStorageSettings structure containing settings for the implementer of the interface to follow when dealing with image storage.</param>
		/// <param name="key">The URL-based identifier for the image to store.</param>
		void IImageHandler.Remove(StorageSettings settings, string key)
		{
			if(settings.StorageType == StorageType.Memory)
			{
				_memoryLock.AcquireWriterLock(10000);
				try 
				{ 
					_sharedMemoryStore.Remove(key);
				}
				finally 
				{
					_memoryLock.ReleaseWriterLock () ; 
				}
			}
			else if(settings.StorageType == StorageType.File)
			{
				// File.Delete does not throw when the file is absent, so removing twice is
				// harmless.
				System.IO.File.Delete(GetFilePath(settings, key));
			}
			else
			{
				ShowUnsupportedStorageTypeException(settings);
			}
		}

		/// <summary>
		/// Determines whether or not the specified key currently exists within the image storage mechanism designated by the StorageSettings.StorageType property.
		/// </summary>
		/// <param name="settings">ImageStorageSettings structure containing settings for the implementer of the interface to follow when dealing with image storage.</param>
		/// <param name="key">The URL-based identifier for the image to store.</param>
		/// <returns>True if the image exists in the image storage mechanism.  False otherwise.</returns>
		bool IImageHandler.Exists(StorageSettings settings, string key)
		{
			if(settings.StorageType == StorageType.Memory)
			{
				_memoryLock.AcquireReaderLock(10000);
				try 
				{ 
					return _sharedMemoryStore.Contains(key);
				}
				finally
				{
					_memoryLock.ReleaseReaderLock () ; 
				}
			}
			else if(settings.StorageType == StorageType.File)
			{
				return System.IO.File.Exists(GetFilePath(settings, key));
			}
			else
			{
				ShowUnsupportedStorageTypeException(settings);
			}

			// Reached only if the helper above returns, which the shown helper never does.
			return false;
		}

		#endregion
	}
}
