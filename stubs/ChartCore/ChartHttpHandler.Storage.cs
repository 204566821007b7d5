// Stand-in for the chart engine's image storage settings (StorageSettings, StorageType, IImageHandler)
// behind ChartHttpHandler: images go into the library's StorageImageHandler under keys from its
// KeyRotator ("chart_{0}.png"); each is served once, and not after its slot's lifetime (Timeout).
// web.config's appSetting "ChartHttpHandler" may set "Storage=memory|file;Timeout=seconds;Dir=path".
using System;
using System.Collections.Generic;
using System.Web.Configuration;
using System.Web;
using ChartCommands;

namespace Dundas.Charting.WebControl
{
	public enum StorageType { Memory, File }

	public class StorageSettings
	{
		public StorageType StorageType = StorageType.Memory;
		public string Directory = "";
		public TimeSpan Timeout = TimeSpan.FromSeconds(6 * 60);
		readonly IImageHandler handler = new StorageImageHandler();

		internal IImageHandler GetStorageHandler() { return handler; }
	}

	public interface IImageHandler
	{
		void Store(StorageSettings settings, string key, byte[] data);
		void Retrieve(StorageSettings settings, string key, out byte[] data);
		void Remove(StorageSettings settings, string key);
		bool Exists(StorageSettings settings, string key);
	}

	public partial class ChartHttpHandler
	{
		static StorageSettings storageSettings;
		static readonly Dictionary<string, DateTime> storedAt = new Dictionary<string, DateTime>();

		internal static StorageSettings GetStorageSettings()
		{
			if (storageSettings == null)
			{
				var s = new StorageSettings();
				foreach (string pair in (WebConfigurationManager.AppSettings["ChartHttpHandler"] ?? "").Split(';'))
				{
					string[] nv = pair.Split(new[] { '=' }, 2);
					string name = nv[0].Trim().ToLowerInvariant(), value = nv.Length > 1 ? nv[1].Trim() : "";
					if (name == "storage")
						s.StorageType = value.ToLowerInvariant() == "file" ? StorageType.File : StorageType.Memory;
					else if (name == "timeout")
						s.Timeout = TimeSpan.FromSeconds(double.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
					else if (name == "dir")
						s.Directory = HttpContext.Current != null && value.StartsWith("~") ? HttpContext.Current.Server.MapPath(value) : value;
				}
				storageSettings = s;
			}
			return storageSettings;
		}

		/// <summary>Stores the image under the next free key of its rotator and returns the key.</summary>
		internal static string StoreImage(byte[] data, string keyFormat)
		{
			StorageSettings settings = GetStorageSettings();
			string key = KeyRotatorRegistry.GetRotator(keyFormat).NextKey();
			settings.GetStorageHandler().Store(settings, key, data);
			lock (storedAt)
				storedAt[key] = DateTime.Now;
			return key;
		}

		/// <summary>The image stored under the key, removed from the storage; null when absent or expired.</summary>
		internal static byte[] TakeImage(string key)
		{
			StorageSettings settings = GetStorageSettings();
			DateTime at;
			lock (storedAt)
			{
				if (!storedAt.TryGetValue(key, out at))
					return null;
				storedAt.Remove(key);
			}
			IImageHandler handler = settings.GetStorageHandler();
			byte[] data = null;
			if (DateTime.Now - at <= settings.Timeout && handler.Exists(settings, key))
				handler.Retrieve(settings, key, out data);
			handler.Remove(settings, key);
			return data;
		}
	}
}
