/*
 * Runs once at start. Offline, or when the CDN's version text matches the one stored under
 * persistentDataPath, it finishes at once. Otherwise it downloads the MD5 list, compares each
 * listed file with the local copy's MD5, and fetches the differing ones one after another. It
 * stores the new version text only after that. Every path ends in Finish, which fills the progress
 * bar and calls done.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using GALMETOR;
using UnityEngine;

/// <summary>
/// The start's resource check: when the CDN's versionInfo.txt differs from the kept one, downloads the files of MD5Data.txt
/// ("path|md5|size" a line) whose MD5 changed, showing the progress on updateServiceUI, then goes on (done).
/// </summary>
public static class ResourceCheck
{
	public static void Run(updateServiceUI ui, CallBack done)
	{
		LoginController.StartOfGame();
		ui.ShowProgressStateText(UILangLocalManager.GetText("checkResourceVersion"));
		if (NetworkManager.Instance.networkState != NetworkState.AldearyConnected)
		{
			Debug.Log("ResourceCheck: offline, skipped");
			Finish(ui, done);
			return;
		}
		string cdn = NetworkManager.Instance.cdnUrl, root = Application.persistentDataPath;
		string localVersionFile = Path.Combine(root, Config.versionFileName);
		HTTPService.Instance.DownloadBytes(cdn + "/" + Config.versionFileName, versionBytes =>
		{
			string remote = versionBytes == null ? null : Encoding.UTF8.GetString(versionBytes).Trim();
			string local = File.Exists(localVersionFile) ? File.ReadAllText(localVersionFile).Trim() : null;
			// A failed version download (null) is treated like up to date, so the game starts with
			// the files it already has.
			if (remote == null || remote == local)
			{
				Debug.Log("ResourceCheck: " + (remote == null ? "no version from the CDN" : "resources up to date (" + remote + ")"));
				Finish(ui, done);
				return;
			}
			HTTPService.Instance.DownLoadFile_Rqueset(cdn + "/" + Config.MD5InfoDataFileName, md5Data =>
			{
				var changed = new List<string>();
				foreach (string line in md5Data.Split('\n'))
				{
					string[] parts = line.Trim().Split('|');
					// Lines with fewer than two parts or an empty path are skipped, and the size
					// column is never read. A missing local file hashes to an empty string, so it
					// always counts as changed.
					if (parts.Length >= 2 && parts[0].Length > 0 && FileMd5(Path.Combine(root, parts[0])) != parts[1].ToLowerInvariant())
						changed.Add(parts[0]);
				}
				Debug.Log("ResourceCheck: version " + local + " -> " + remote + ", " + changed.Count + " file(s) to download");
				Download(cdn, root, changed, 0, ui, () =>
				{
					// Written only after the last file has been handled, including when some
					// downloads returned null and were skipped.
					File.WriteAllText(localVersionFile, remote);
					Finish(ui, done);
				});
			});
		});
	}

	private static void Download(string cdn, string root, List<string> files, int index, updateServiceUI ui, CallBack done)
	{
		// Shows index of total; the total falls back to 1 for an empty list, so the bar reads 0 of
		// 1 before done.
		ui.updateProgressbar(index, files.Count == 0 ? 1 : files.Count);
		ui.ShowProgressStateText(UILangLocalManager.GetText("downloadResource") + " " + index + "/" + files.Count);
		if (index >= files.Count)
		{
			done();
			return;
		}
		HTTPService.Instance.DownloadBytes(cdn + "/" + files[index], bytes =>
		{
			if (bytes != null)
			{
				string path = Path.Combine(root, files[index]);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllBytes(path, bytes);
			}
			// Each callback calls the next step, so files download one at a time in list order.
			Download(cdn, root, files, index + 1, ui, done);
		});
	}

	private static void Finish(updateServiceUI ui, CallBack done)
	{
		ui.updateProgressbar(1, 1);
		ui.ShowProgressStateText(UILangLocalManager.GetText("resourceReady"));
		done();
	}

	private static string FileMd5(string path)
	{
		if (!File.Exists(path)) return string.Empty;
		using (MD5 md5 = MD5.Create())
			return System.BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(path))).Replace("-", "").ToLowerInvariant();
	}
}
