// Plain stand-in for the game's screen: notifications, help text and subtitles are printed as lines; the fade
// is kept as state.
using System;

namespace GTA.UI
{
	public static class Notification
	{
		public static int PostTicker(string message, bool isImportant, bool cacheMessage = true)
		{
			Console.WriteLine("[ticker] " + message);
			return 0;
		}
	}

	public static class Screen
	{
		static string thisFrame, lastFrame;

		public static bool IsFadedOut { get; private set; }

		/// <summary>Printed when it differs from the help text of the frame before.</summary>
		public static void ShowHelpText(string helpText, int duration = -1, bool beep = true, bool looped = false)
		{
			if (helpText != lastFrame && helpText != thisFrame)
			{
				Console.WriteLine("[help] " + helpText);
			}
			thisFrame = helpText;
		}

		public static void ShowHelpTextThisFrame(string helpText) => ShowHelpText(helpText);

		public static void ShowSubtitle(string message, int duration = 2500) => Console.WriteLine("[subtitle] " + message);

		public static void FadeOut(int time) => IsFadedOut = true;

		public static void FadeIn(int time) => IsFadedOut = false;

		internal static void EndFrame()
		{
			lastFrame = thisFrame;
			thisFrame = null;
		}
	}
}
