// Stand-in for the Unity engine: WWW/WWWForm over real HTTP, the bundle cache (a folder under temporaryCachePath) and asset bundles.
// An asset bundle here is a zip of files named after its assets; an asset it lacks is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class WWW : IDisposable, IWait
	{
		static readonly HttpClient client = new HttpClient();
		internal static int fetching;	// requests under way (EngineLoop.Fetching)
		byte[] data;
		string err;
		volatile bool done;
		AssetBundle bundle;
		readonly bool isBundle;
		readonly System.Threading.CancellationTokenSource cancel = new System.Threading.CancellationTokenSource();

		public string url { get; private set; }
		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form, null) { }

		WWW(string url, WWWForm form, string cacheFile)
		{
			this.url = url;
			isBundle = cacheFile != null;
			if (cacheFile != null && File.Exists(cacheFile)) { data = File.ReadAllBytes(cacheFile); done = true; return; }
			System.Threading.Interlocked.Increment(ref fetching);
			Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage res = form == null ? await client.GetAsync(url, cancel.Token)
						: await client.PostAsync(url, new FormUrlEncodedContent(form.fields), cancel.Token);
					data = await res.Content.ReadAsByteArrayAsync();
					if (!res.IsSuccessStatusCode) err = (int)res.StatusCode + " " + res.ReasonPhrase;
					else if (cacheFile != null) { Directory.CreateDirectory(Path.GetDirectoryName(cacheFile)); File.WriteAllBytes(cacheFile, data); }
				}
				catch (Exception e) { err = e.Message; }
				done = true;
				System.Threading.Interlocked.Decrement(ref fetching);
			});
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, null, Caching.FileFor(url, version)); }
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }

		public bool isDone { get { return done; } }
		bool IWait.Done { get { return done; } }
		/// <summary>
		/// Progress jumps from 0 straight to 1 once the request ends, with no partial values, while
		/// Unity reports progress during the download.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public AssetBundle assetBundle
		{
			get
			{
				if ((object)bundle == null && done && err == null && isBundle) bundle = new AssetBundle(bytes) { name = Path.GetFileName(new Uri(url).AbsolutePath) };
				return bundle;
			}
		}
		public void Dispose() { cancel.Cancel(); }
	}

	public static class Caching
	{
		static string Folder { get { return Path.Combine(Application.temporaryCachePath, "UnityCache"); } }
		internal static string FileFor(string url, int version) { return Path.Combine(Folder, Uri.EscapeDataString(url), version.ToString()); }
		internal static void Clear() { maximumAvailableDiskSpace = 4L * 1024 * 1024 * 1024; }

		/// <summary>
		/// This is always true here, while Unity gives false until its cache system is ready.
		/// </summary>
		public static bool ready { get { return true; } }
		public static long maximumAvailableDiskSpace = 4L * 1024 * 1024 * 1024;
		public static bool IsVersionCached(string url, int version) { return File.Exists(FileFor(url, version)); }
		/// <summary>
		/// This always returns true here, while Unity returns false and leaves the cache when it is
		/// in use.
		/// </summary>
		public static bool CleanCache()
		{
			if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
			return true;
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class AssetBundleManifest : Object
	{
		public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
	}

	public class AssetBundle : Object
	{
		readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		internal AssetBundle(byte[] data)
		{
			if (data.Length < 4 || data[0] != 'P' || data[1] != 'K') return;
			using (var zip = new ZipArchive(new MemoryStream(data)))
				foreach (ZipArchiveEntry e in zip.Entries.Where(e => e.Name != ""))
					using (var s = new MemoryStream()) { e.Open().CopyTo(s); files[e.FullName] = s.ToArray(); }
		}

		// the manifest bundle holds its manifest under this name; it lists no dependencies here
		public Object LoadAsset(string name)
		{
			if (loaded.TryGetValue(name, out Object o) && o != null) return o;
			if (name == "AssetBundleManifest") return loaded[name] = new AssetBundleManifest { name = name };
			string file = files.Keys.FirstOrDefault(f => f.Equals(name, StringComparison.OrdinalIgnoreCase) || Path.GetFileNameWithoutExtension(f).Equals(Path.GetFileNameWithoutExtension(name), StringComparison.OrdinalIgnoreCase));
			// A name with no matching file still gives a placeholder object here, while Unity's
			// LoadAsset gives null for an asset the bundle lacks.
			return loaded[name] = Resources.Make(name, typeof(Object), file == null ? null : files[file], file);
		}
		public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest { asset = LoadAsset(name), progress = 1f, isDone = true }; }
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (Object o in loaded.Values) Object.DestroyImmediate(o);
			dead = true;
		}
	}
}
