using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace FrogSplat.Tests
{
    [CollectionDefinition("Game", DisableParallelization = true)]
    public class GameCollection : ICollectionFixture<GameHost> { }

    /// <summary>
    /// Runs Game1 as Program.Main does, in its own loop on a thread of its own, and lets a test act
    /// inside its frames. Keys go in as SDL key events, pushed into the SDL library MonoGame loaded,
    /// so they reach the game through MonoGame's keyboard and the game's ControlsManager.
    /// </summary>
    public sealed class GameHost : IDisposable
    {
        private readonly ConcurrentQueue<Action> work = new ConcurrentQueue<Action>();
        private Thread thread;
        private long frame;
        public Game1 Game { get; private set; }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int PushEventFn(byte[] sdlEvent);
        private static PushEventFn pushEvent;

        /// <summary>
        /// Runs the work queued before each update began, and counts frames by their draws: one a
        /// pass of the game loop, which reads SDL's events once.
        /// </summary>
        private class Driver : DrawableGameComponent
        {
            private readonly GameHost host;
            public Driver(GameHost host) : base(host.Game) { this.host = host; }
            public override void Update(GameTime gameTime)
            {
                // Only the work queued before this update: what a step queues meanwhile waits for the next frame.
                Action action;
                for (int n = host.work.Count; n > 0 && host.work.TryDequeue(out action); n--)
                    action();
            }
            public override void Draw(GameTime gameTime) { Interlocked.Increment(ref host.frame); }
        }

        private readonly ManualResetEventSlim exited = new ManualResetEventSlim();
        private bool closing;
        private int exitRequests;

        public GameHost()
        {
            var started = new ManualResetEventSlim();
            thread = new Thread(() =>
            {
                using (Game = new Game1())
                {
                    Game.Components.Add(new Driver(this));
                    // The one game serves every test: its exit is counted, and held back until the end.
                    Game.Exiting += (sender, e) => { exitRequests++; e.Cancel = !closing; };
                    work.Enqueue(started.Set);
                    Game.Run();
                }
                exited.Set();
            });
            thread.IsBackground = true;
            thread.Start();
            Assert.True(started.Wait(TimeSpan.FromSeconds(60)), "the game did not start");
        }

        /// <summary>Runs f inside the game's next frame and hands back its result.</summary>
        public T Run<T>(Func<T> f)
        {
            T result = default(T);
            Exception error = null;
            var done = new ManualResetEventSlim();
            work.Enqueue(() =>
            {
                try { result = f(); }
                catch (Exception e) { error = e; }
                done.Set();
            });
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)), "the game stopped running frames");
            if (error != null)
                throw new TargetInvocationException(error);
            return result;
        }

        public void Run(Action a) { Run(() => { a(); return 0; }); }

        public void Frames(int n)
        {
            long target = Interlocked.Read(ref frame) + n;
            var deadline = DateTime.UtcNow.AddSeconds(30);
            while (Interlocked.Read(ref frame) < target && DateTime.UtcNow < deadline && !exited.IsSet)
                Thread.Sleep(1);
        }

        /// <summary>Waits, a frame at a time, until cond holds inside a frame.</summary>
        public bool WaitUntil(Func<bool> cond, double seconds)
        {
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < deadline)
            {
                if (Run(cond))
                    return true;
            }
            return false;
        }

        /// <summary>How often the game has asked to exit (Game.Exit), so far.</summary>
        public int ExitRequests { get { Frames(2); return exitRequests; } }

        private static int SdlKeycode(Keys key)
        {
            switch (key)
            {
                case Keys.Enter: return 13;
                case Keys.Right: return 0x4000004F;
                case Keys.Left: return 0x40000050;
                case Keys.Down: return 0x40000051;
                case Keys.Up: return 0x40000052;
                default: return char.ToLowerInvariant((char)key);
            }
        }

        public static void PushKey(Keys key, bool down)
        {
            if (pushEvent == null)
            {
                var library = (IntPtr)typeof(Game).Assembly.GetType("Sdl").GetField("NativeLibrary").GetValue(null);
                pushEvent = Marshal.GetDelegateForFunctionPointer<PushEventFn>(NativeLibrary.GetExport(library, "SDL_PushEvent"));
            }
            var sdlEvent = new byte[56];
            BitConverter.GetBytes(down ? 0x300 : 0x301).CopyTo(sdlEvent, 0);   // SDL_KEYDOWN, SDL_KEYUP
            sdlEvent[12] = (byte)(down ? 1 : 0);
            BitConverter.GetBytes(SdlKeycode(key)).CopyTo(sdlEvent, 20);        // keysym.sym
            pushEvent(sdlEvent);
        }

        /// <summary>Holds a key down for a few frames, then lets it go, as a player would.</summary>
        public void Press(Keys key, int frames = 3) { PressTogether(frames, key); }

        public void PressTogether(int frames, params Keys[] keys)
        {
            Run(() => { foreach (var key in keys) PushKey(key, true); });
            Frames(frames);
            Run(() => { foreach (var key in keys) PushKey(key, false); });
            Frames(3);
        }

        /// <summary>Lines the stand-in for GamerServices writes while a runs.</summary>
        public string GuideOutput(Action a)
        {
            var old = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try { a(); }
            finally { Console.SetOut(old); }
            return writer.ToString();
        }

        private static FieldInfo Find(Type type, string name)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
            for (; type != null; type = type.BaseType)
            {
                var field = type.GetField(name, all);
                if (field != null)
                    return field;
            }
            throw new MissingFieldException(name);
        }

        public static object Field(object o, string name) { return Find(o.GetType(), name).GetValue(o); }

        public static void SetField(object o, string name, object value) { Find(o.GetType(), name).SetValue(o, value); }

        public void Dispose()
        {
            closing = true;
            Run(() => Game.Exit());
            exited.Wait(TimeSpan.FromSeconds(10));
        }
    }
}
