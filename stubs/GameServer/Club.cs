// Stand-in for the game server's clubs: members, applications, chat, notices, history and achievements.
namespace GameServer
{
    public partial class Server
    {
        void RegisterClub()
        {
        }
    }
}
