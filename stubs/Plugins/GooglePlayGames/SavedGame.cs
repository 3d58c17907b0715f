// Stand-in for the Google Play Games plug-in's GooglePlayGames.BasicApi.SavedGame namespace: the code
// imports it and calls nothing in it.
namespace GooglePlayGames.BasicApi.SavedGame
{
	static class NamespaceMarker
	{
	}
}
