// Stand-in for the game server's tables: rooms, seats, dealing, betting rounds, pots and settlement.
namespace GameServer
{
    public partial class Server
    {
        void RegisterTable()
        {
        }
    }
}
