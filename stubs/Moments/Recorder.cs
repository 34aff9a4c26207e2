/*
 * Stand-in of the GIF recorder plug-in: while recording it keeps a blank 8x8 frame per Update (the
 * last three seconds), and Save writes them as persistentDataPath/name.gif, calling the callbacks.
 */
using System;
using System.Collections.Generic;
using Moments.Encoder;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Gif;
using SixLabors.ImageSharp.PixelFormats;
using UnityEngine;

namespace Moments
{
    public class Recorder : MonoBehaviour
    {
        private const int Size = 8;
        private const int MaxFrames = 180;
        private readonly Queue<GifFrame> frames = new Queue<GifFrame>();
        private int saveId;

        public Action OnPreProcessingDone;
        public Action<int, float> OnFileSaveProgress;
        public Action<int, string> OnFileSaved;

        private RecorderState state = RecorderState.Paused;

        public void Record()
        {
            state = RecorderState.Recording;
        }

        public void Pause()
        {
            state = RecorderState.Paused;
        }

        public void Save(string name)
        {
            state = RecorderState.PreProcessing;
            OnPreProcessingDone?.Invoke();
            string path = Application.persistentDataPath + "/" + name + ".gif";
            using (var image = new Image<Rgba32>(Size, Size))
            {
                foreach (GifFrame frame in frames)
                    image.Frames.AddFrame(Array.ConvertAll(frame.Data, c => new Rgba32(c.r, c.g, c.b, c.a))).Metadata.GetGifMetadata().FrameDelay = 2;
                // The image starts with one blank frame, dropped when recorded frames follow it.
                if (image.Frames.Count > 1)
                    image.Frames.RemoveFrame(0);
                image.SaveAsGif(path);
            }
            frames.Clear();
            saveId++;
            OnFileSaveProgress?.Invoke(saveId, 1f);
            OnFileSaved?.Invoke(saveId, path);
            state = RecorderState.Paused;
        }

        void Update()
        {
            if (state != RecorderState.Recording)
                return;
            frames.Enqueue(new GifFrame { Width = Size, Height = Size, Data = new Color32[Size * Size] });
            if (frames.Count > MaxFrames)
                frames.Dequeue();
        }
    }
}
