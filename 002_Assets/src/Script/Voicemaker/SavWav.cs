using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Saves an audio clip as a WAV file (16-bit PCM): at most the given number of seconds from its start.
/// </summary>
public static class SavWav
{
	public static void Save(string filename, AudioClip clip, string path, int maxSeconds)
	{
		if (!filename.ToLowerInvariant().EndsWith(".wav"))
			filename += ".wav";
		Directory.CreateDirectory(path);

		int channels = Math.Max(1, clip.channels);
		int samples = Math.Min(clip.samples, maxSeconds * clip.frequency);
		float[] data = new float[samples * channels];
		clip.GetData(data, 0);

		using (BinaryWriter writer = new BinaryWriter(File.Create(Path.Combine(path, filename))))
		{
			int dataSize = data.Length * 2;
			writer.Write(new[] { 'R', 'I', 'F', 'F' });
			writer.Write(36 + dataSize);
			writer.Write(new[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
			writer.Write(16);
			writer.Write((short)1);
			writer.Write((short)channels);
			writer.Write(clip.frequency);
			writer.Write(clip.frequency * channels * 2);
			writer.Write((short)(channels * 2));
			writer.Write((short)16);
			writer.Write(new[] { 'd', 'a', 't', 'a' });
			writer.Write(dataSize);
			foreach (float sample in data)
				writer.Write((short)(Mathf.Clamp(sample, -1f, 1f) * short.MaxValue));
		}
	}
}
