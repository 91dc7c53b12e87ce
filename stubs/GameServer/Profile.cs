// Stand-in for the game server's profiles, remarks, news answers, store and props.
namespace GameServer
{
    public partial class Server
    {
        void RegisterProfile()
        {
        }
    }
}
