namespace Common
{
	/// <summary>
	/// Tagged log lines: i() writes "tag message" with the message formatted from its arguments.
	/// </summary>
	public static class Log
	{
		public static void i(string _tag, string _format, params object[] _args)
		{
			UnityEngine.Debug.Log(_tag + " " + string.Format(_format, _args));
		}
	}
}
