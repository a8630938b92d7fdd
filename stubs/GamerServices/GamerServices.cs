// STAND-IN: Xbox LIVE sign-in and marketplace (XNA's Microsoft.Xna.Framework.GamerServices), which
// MonoGame does not have. It is not the real service: nobody is ever signed in and nothing can be
// bought, so the game always runs as the unpaid trial. Only a test's own call may change that
// (Guide.IsTrialMode, Gamer.SignedInGamers). Each Guide request prints one line naming the dialog.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public enum MessageBoxIcon { None, Error, Warning, Alert }

    public class GuideAlreadyVisibleException : Exception { }

    public static class Guide
    {
        public static bool SimulateTrialMode { get; set; }

        /// <summary>Unpaid: true unless a test sets it.</summary>
        public static bool IsTrialMode { get; set; } = true;

        public static bool IsVisible { get { return false; } }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Guide: marketplace for " + player);
        }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine("Guide: message box \"" + title + "\": " + text);
            return null;
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Console.WriteLine("Guide: sign-in (" + paneCount + " pane" + (onlineOnly ? ", online only)" : ")"));
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; set; }
    }

    public class SignedInGamer
    {
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    public class SignedInGamerCollection
    {
        private readonly Dictionary<PlayerIndex, SignedInGamer> gamers = new Dictionary<PlayerIndex, SignedInGamer>();

        /// <summary>Null where nobody is signed in; setting a gamer is a test's own call.</summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { SignedInGamer gamer; return gamers.TryGetValue(index, out gamer) ? gamer : null; }
            set { if (value == null) gamers.Remove(index); else gamers[index] = value; }
        }
    }

    public static class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }
}
