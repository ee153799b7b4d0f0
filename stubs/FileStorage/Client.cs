// Stand-in for the studio's file-storage client: downloads from a local folder in place of its file server; built with the game (it reads AppSettings).
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace RENNOVIA.FileStorage
{
	/// <summary>
	/// Client of the file storage. The storage is a local folder (GAME_FILE_STORAGE, else
	/// FileStorage in the shipped resources) holding one container folder per storage service;
	/// a download reads a file of a container after GAME_FILE_STORAGE_DELAY seconds of game time
	/// (default 3) and fails while the network is not reachable.
	/// </summary>
	public static class Client
	{
		public const string STORAGE_ENV = "GAME_FILE_STORAGE";
		public const string DELAY_ENV = "GAME_FILE_STORAGE_DELAY";
		private const float _DEFAULT_DELAY = 3f;

		public static string StorageFolder
		{
			get
			{
				string folder = Environment.GetEnvironmentVariable(STORAGE_ENV);
				if (!string.IsNullOrEmpty(folder))
				{
					return folder;
				}
				string resources = Environment.GetEnvironmentVariable("GAME_RESOURCES_PATH");
				return Path.Combine(string.IsNullOrEmpty(resources) ? Path.Combine(AppContext.BaseDirectory, "Resources") : resources, "FileStorage");
			}
		}

		public static float DownloadSeconds
		{
			get
			{
				float seconds;
				return float.TryParse(Environment.GetEnvironmentVariable(DELAY_ENV), System.Globalization.NumberStyles.Float,
					System.Globalization.CultureInfo.InvariantCulture, out seconds) ? seconds : _DEFAULT_DELAY;
			}
		}

		public static string GetContainer(MageAppStorageServices storage)
		{
			return StorageFolder + "/" + storage;
		}

		/// <summary>
		/// Container of the app's configs on the default storage.
		/// </summary>
		public static string AppConfigContainer
		{
			get { return GetContainer(AppSettings.instance.FileStorage.defaultStorage) + "/config"; }
		}

		/// <summary>
		/// Starts downloading a file of the storage's container on the runner; onLoaded gets its
		/// text (null when it could not be downloaded) just before the progress is done.
		/// </summary>
		public static DownloadingProgress Download(MonoBehaviour runner, MageAppStorageServices storage, string path, Action<string> onLoaded)
		{
			DownloadingProgress progress = new DownloadingProgress();
			runner.StartCoroutine(Downloading(GetContainer(storage) + "/" + path, progress, onLoaded));
			return progress;
		}

		private static IEnumerator Downloading(string uri, DownloadingProgress progress, Action<string> onLoaded)
		{
			string text = null;
			if (Application.internetReachability != NetworkReachability.NotReachable && File.Exists(uri))
			{
				float duration = DownloadSeconds;
				float start = Time.time;
				while (Time.time - start < duration)
				{
					progress.progress = (Time.time - start) / duration;
					yield return null;
				}
				text = File.ReadAllText(uri);
			}
			else
			{
				Debug.LogWarning("FileStorage: can not download " + uri);
			}
			onLoaded(text);
			progress.progress = 1f;
			progress.isDone = true;
		}
	}
}
