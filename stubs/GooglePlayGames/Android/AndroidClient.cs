// Stand-in for the Google Play Games plugin (not Google's code): the client on a phone, which talks
// to Google's service. It is never reached here (Application.isEditor is true); the local client stands in.
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.Android
{
	public class AndroidClient : DummyClient { }
}
