/*
 * Loads seat positions and finds one by table size, seat index and orientation.
 */
using System.Collections.Generic;
using Cfg;
using CfgDef;

// 座位坐标表：2..9 人桌，横屏和竖屏各一套
public class ConfRoomCoordinates : Singleton<ConfRoomCoordinates>
{
    const string FILE = "RoomCoordinates";

    List<CFG_PlayerLocation> lstLocation = new List<CFG_PlayerLocation>();

    public override bool Initiate()
    {
        lstLocation = ConfLoader.LoadRows<CFG_PlayerLocation>(FILE);
        return lstLocation.Count > 0;
    }

    // roomNum 人桌的第 idx 个位置（1..roomNum，roomNum 为自己）
    public CFG_PlayerLocation GetLocationConfByIdx(int roomNum, int idx, bool bVertical)
    {
        // Linear search on every call. Returns null if the table size, seat and orientation
        // combination is not in the file.
        return lstLocation.Find(l => l.m_RoomNum == roomNum && l.m_Idx == idx && l.m_bVertical == bVertical);
    }
}
