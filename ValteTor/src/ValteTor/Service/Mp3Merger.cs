/*
 * Joins MP3 clips into one MP3. It decodes them all into a temporary WAV file and then encodes
 * that file at 128 kbps. The temporary file is deleted even when a step fails.
 */
using NAudio.Lame;
using NAudio.Wave;

namespace ValteTor.Service;

public static class Mp3Merger
{
    public static void MergeMp3Files(List<string> inputFiles, string outputFile)
    {
        if (inputFiles.Count == 0)
        {
            return;
        }

        string tempWavFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");

        try
        {
            // Decoded PCM bytes are copied without conversion under a fixed 24 kHz, 16-bit mono
            // header, so every input must decode to exactly that format.
            using (var outputStream = new WaveFileWriter(tempWavFile, new WaveFormat(24000, 16, 1)))
            {
                foreach (var file in inputFiles)
                {
                    using var reader = new Mp3FileReaderBase(file, format => new NLayerFrameDecompressor(format));
                    reader.CopyTo(outputStream);
                }
            }

            // The WAV writer was disposed above, which finalizes its header. These using
            // declarations end with the try block, so the file is closed before finally deletes
            // it.
            using var wavReader = new AudioFileReader(tempWavFile);
            using var mp3Writer = new LameMP3FileWriter(outputFile, wavReader.WaveFormat, 128);
            wavReader.CopyTo(mp3Writer);
        }
        finally
        {
            if (File.Exists(tempWavFile))
            {
                File.Delete(tempWavFile);
            }
        }
    }
}
