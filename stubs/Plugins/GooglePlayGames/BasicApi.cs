// Stand-in for the Google Play Games plug-in's GooglePlayGames.BasicApi: the client configuration and its
// builder, and the status codes of its answers.
namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes
	{
		Success = 0,
		SignInRequired = 4,
		NetworkError = 7,
		InternalError = 8,
		DeveloperError = 10,
		Error = 13,
	}

	public struct PlayGamesClientConfiguration
	{
		public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();

		PlayGamesClientConfiguration(Builder builder)
		{
			IsRequiringGooglePlus = builder.m_requireGooglePlus;
		}

		public bool IsRequiringGooglePlus { get; }

		public class Builder
		{
			internal bool m_requireGooglePlus;

			public Builder RequireGooglePlus()
			{
				m_requireGooglePlus = true;
				return this;
			}

			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration(this);
		}
	}
}
