// Stand-in for the Unity engine: assets (Resources folder, text, textures, animations, particles) and WWW downloads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Reads the Resources folder on disk. Art has no content here: a prefab is a blank template object.
    public static class Resources
    {
        static string root;
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Reset(string resourcesPath)
        {
            root = resourcesPath;
            loaded.Clear();
        }

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        // The file at path (without extension): a .prefab is a blank template GameObject, any other a TextAsset;
        // null when there is none.
        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            Object asset;
            if (!loaded.TryGetValue(key, out asset))
            {
                var file = FileAt(path);
                if (file != null && file.EndsWith(".prefab") && typeof(T).IsAssignableFrom(typeof(GameObject)))
                {
                    asset = new GameObject(Path.GetFileNameWithoutExtension(file), false);
                }
                else if (file != null && typeof(T).IsAssignableFrom(typeof(TextAsset)))
                {
                    asset = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
                }
                loaded[key] = asset;
            }
            return asset as T;
        }

        static string FileAt(string path)
        {
            var dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            var name = Path.GetFileName(path);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            return Array.Find(Directory.GetFiles(dir, name + ".*"), file => Path.GetFileNameWithoutExtension(file) == name && !file.EndsWith(".meta"));
        }
    }

    public class TextAsset : Object
    {
        internal TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; private set; }

        public string text
        {
            get { return WWW.Decode(bytes); }
        }
    }

    // Holds the bytes of an image; nothing is drawn.
    public sealed class Texture2D : Object
    {
        /// <summary>
        /// Width and height are ignored in this stub, while Unity makes a texture of that size.
        /// </summary>
        public Texture2D(int width, int height)
        {
        }

        public byte[] bytes { get; private set; }

        /// <summary>
        /// Any non-empty data counts as loaded in this stub, and only the bytes are kept. Unity
        /// decodes PNG or JPG data into pixels, resizes the texture, and returns false when the
        /// data cannot be decoded.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            bytes = data;
            return data != null && data.Length > 0;
        }
    }

    // Named clips of a length; a clip plays in scaled time until its length has passed.
    public sealed class Animation : Component
    {
        List<AnimationState> states = new List<AnimationState>();

        public AnimationClip clip { get; set; }

        public AnimationState this[string name]
        {
            get { return states.Find(state => state.name == name); }
        }

        public bool isPlaying
        {
            get { return states.Exists(state => state.playing); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(state => state.name == newName);
            states.Add(new AnimationState(clip, newName));
            if (this.clip is null)
            {
                this.clip = clip;
            }
        }

        public AnimationClip GetClip(string name)
        {
            var state = this[name];
            return state == null ? null : state.clip;
        }

        public bool Play()
        {
            var state = states.Find(s => s.clip == clip);
            return state != null && Play(state.name);
        }

        // Starts the clip from its state's time (0 unless set) and stops the others.
        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null)
            {
                return false;
            }
            foreach (var other in states)
            {
                if (other != state)
                {
                    other.Stop();
                }
            }
            state.Start();
            return true;
        }

        public void Stop()
        {
            foreach (var state in states)
            {
                state.Stop();
            }
        }

        internal override void OnCloned()
        {
            states = states.ConvertAll(state => new AnimationState(state.clip, state.name));
        }
    }

    public sealed class AnimationState
    {
        bool running;
        double startedAt;
        float stoppedAt;

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
        }

        public string name { get; private set; }
        public AnimationClip clip { get; private set; }

        public float length
        {
            get { return clip.length; }
        }

        public float time
        {
            get { return playing ? (float)(Time.now - startedAt) : stoppedAt; }
            set
            {
                stoppedAt = value;
                startedAt = Time.now - value;
            }
        }

        // Playing until its length has passed; then it rewinds, as a clip that plays once.
        internal bool playing
        {
            get
            {
                if (running && Time.now - startedAt >= length)
                {
                    Stop();
                }
                return running;
            }
        }

        internal void Start()
        {
            if (!playing)
            {
                startedAt = Time.now - stoppedAt;
                running = true;
            }
        }

        internal void Stop()
        {
            running = false;
            stoppedAt = 0;
        }
    }

    public sealed class AnimationClip : Object
    {
        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }

        public void SampleAnimation(GameObject go, float time)
        {
            // Nothing is drawn.
        }
    }

    public sealed class ParticleSystem : Component
    {
        public void Play(bool withChildren = true)
        {
            // Nothing is drawn.
        }
    }

    // A real GET in the background (http/https with HttpClient; file:// URLs and plain paths read from disk).
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;
        string failure;
        byte[] data;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(() => Fetch());
        }

        void Fetch()
        {
            try
            {
                if (url.StartsWith("http://") || url.StartsWith("https://"))
                {
                    using (var response = client.GetAsync(url).GetAwaiter().GetResult())
                    {
                        data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                        if (!response.IsSuccessStatusCode)
                        {
                            failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                else
                {
                    data = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            done = true;
        }

        internal static string Decode(byte[] bytes)
        {
            using (var reader = new StreamReader(new MemoryStream(bytes ?? new byte[0])))
            {
                return reader.ReadToEnd();
            }
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return done; }
        }

        public string error
        {
            get { return done ? failure : null; }
        }

        public byte[] bytes
        {
            get { return done && data != null ? data : new byte[0]; }
        }

        public string text
        {
            get { return Decode(bytes); }
        }

        public Texture2D texture
        {
            get
            {
                var texture = new Texture2D(2, 2);
                texture.LoadImage(bytes);
                return texture;
            }
        }

        public void Dispose()
        {
            // The download cannot be cancelled; its result is dropped with the object.
        }
    }
}
