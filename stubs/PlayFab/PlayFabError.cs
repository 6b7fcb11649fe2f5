// Stand-in for the PlayFab client SDK's PlayFabError: only the message the game reads.
namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;
    }
}
