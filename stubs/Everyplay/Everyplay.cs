// Stand-in for the Everyplay screen-recording plugin. Nothing is captured and no video exists: it keeps whether it
// is recording, names a thumbnail when asked for one (loaded as a blank texture), the metadata set, and whether
// playback or the sharing window was asked for.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
	public static event Action<string> ThumbnailReadyAtFilePath;
	public static readonly Dictionary<string, object> Metadata = new Dictionary<string, object>();
	static readonly List<string> thumbnails = new List<string>();
	static bool recording;

	public static bool PlayedLastRecording { get; set; }
	public static bool SharingModalShown { get; set; }

	public static bool IsSupported() { return true; }
	public static bool IsRecordingSupported() { return true; }
	public static bool IsRecording() { return recording; }
	public static void StartRecording() { recording = true; }
	public static void StopRecording() { recording = false; }

	public static void TakeThumbnail()
	{
		if (!recording) return;
		string path = "thumbnail" + thumbnails.Count + ".png";
		thumbnails.Add(path);
		if (ThumbnailReadyAtFilePath != null) ThumbnailReadyAtFilePath(path);
	}

	public static void LoadThumbnailFromFilePath(string path, Action<Texture2D> success, Action<string> error)
	{
		if (thumbnails.Contains(path))
			success(new Texture2D(1, 1));
		else
			error("No thumbnail at " + path);
	}

	public static void SetMetadata(string key, object value) { Metadata[key] = value; }
	public static void PlayLastRecording() { PlayedLastRecording = true; }
	public static void ShowSharingModal() { SharingModalShown = true; }

	// Test side (the game never calls it).
	public static void Clear()
	{
		Metadata.Clear();
		thumbnails.Clear();
		recording = PlayedLastRecording = SharingModalShown = false;
	}
}
