// Stand-in for the device queries of the engine (SystemInfo, Handheld, FullScreenMovieControlMode):
// a plain Android phone. The device id is derived from the machine name and user, so it stays the same
// between runs on one machine; a movie plays as already finished; vibration does nothing.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public const string unsupportedIdentifier = "n/a";
		public static string deviceUniqueIdentifier
		{
			get
			{
				var h = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(h).ToLowerInvariant();
			}
		}
		public static string deviceModel => "Generic Android Device";
		public static string deviceName => Environment.MachineName;
		public static DeviceType deviceType => DeviceType.Handheld;
		public static string operatingSystem => "Android OS 8.0.0 / API-26";
		public static OperatingSystemFamily operatingSystemFamily => OperatingSystemFamily.Other;
		public static int systemMemorySize => 4096;
		public static int graphicsMemorySize => 1024;
		public static string graphicsDeviceName => "Stand-in GPU";
		public static string graphicsDeviceVendor => "Stand-in";
		public static string graphicsDeviceVersion => "OpenGL ES 3.0";
		public static int graphicsShaderLevel => 35;
		public static string processorType => "ARM64";
		public static int processorCount => Environment.ProcessorCount;
		public static int processorFrequency => 2000;
		public static bool supportsImageEffects => true;
		public static bool supportsRenderTextures => true;
		public static bool supportsShadows => true;
		public static bool supportsVibration => true;
		public static bool supportsAccelerometer => true;
		public static bool supportsGyroscope => false;
		public static bool supportsLocationService => false;
		public static int maxTextureSize => 4096;
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => true;
	}

	public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }
	public enum OperatingSystemFamily { Other = 0, MacOSX = 1, Windows = 2, Linux = 3 }

	public static class Handheld
	{
		public static bool use32BitDisplayBuffer { get; set; } = true;
		public static void Vibrate() { }
		public static bool PlayFullScreenMovie(string path) => true;
		public static bool PlayFullScreenMovie(string path, Color bgColor) => true;
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => true;
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) => true;
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
		public static int GetActivityIndicatorStyle() => 0;
	}

	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
	public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }
}
